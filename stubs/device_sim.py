#!/usr/bin/env python3
"""Device stand-in (not the real device): the driver board, its motor and the USB-to-CAN adapter.

Sits on the far end of the serial cable (one end of a socat pty pair, see stubs/start.sh) and
answers what the program writes to its serial port. Standard library only.

What it does now:
  - every --interval seconds (unless --quiet) it sends the text line "device: tick N\\r\\n";
  - it splits the received byte stream into messages (Dispatcher) and handles each:
      * 16-byte USB-to-CAN adapter frames  AA cmd len id(4, LE) data(8) 55  -> on_can()
        (the motor's, in sim_motor.py and sim_canparams.py, go back in the same 16-byte form);
      * the adapter's own commands  55 03 AA 55  (switch to CAN mode) and  55 05 code AA 55
        (CAN baud rate code); the program reads no answer to either, so they are only noted;
      * the board's UART commands (UART_COMMANDS; the parameters' in sim_params.py, the firmware
        upgrade's and the version request in sim_firmware.py, the calibration's in sim_calib.py);
      * anything else is plain text, echoed back as "echo: <text>\\r\\n" once a line ends
        (CR or LF) or the sender pauses; binary frames it understood are not echoed;
  - it writes a log file, one line per event, flushed at once, for tests to read:
        <unix time, 3 decimals> rx <hex bytes>   a chunk as it was read from the port
        <unix time> tx <hex bytes>               what it sent
        <unix time> ev <what>                    start, exit, and what the dispatcher made of it:
            "ev can cmd=01 id=0x00000001 len=8 data=...", "ev adapter can-mode",
            "ev adapter can-baud 2", "ev text 68656c6c6f"
  Bytes it sends while the program's port is closed wait in the cable (pty buffers) and arrive
  at the next Open; a reader that wants only fresh lines discards its input buffer after Open.
It exits cleanly (status 0) on SIGTERM/SIGINT and when the pty closes (socat gone).
"""

import argparse
import errno
import os
import select
import signal
import struct
import sys
import time
import tty

import sim_calib
import sim_canparams
import sim_firmware
import sim_motor
import sim_params

CAN_FRAME_LEN = 16
TEXT_IDLE = 0.1     # s of silence after which unterminated text is echoed
PARTIAL_IDLE = 0.1  # s a possible frame start may wait for the rest of its bytes

NEED_MORE = -1      # matcher result: the buffer starts like this message but is too short


def hexs(data):
    return data.hex(" ")


def can_frame(cmd, can_id, data, dlc=None):
    """Builds one 16-byte adapter frame AA cmd len id(4, LE) data(8) 55."""
    data = bytes(data)[:8]
    dlc = len(data) if dlc is None else dlc
    return (bytes([0xAA, cmd & 0xFF, dlc & 0xFF]) + struct.pack("<I", can_id)
            + data.ljust(8, b"\x00") + b"\x55")


# --- matchers: buf -> length of a complete message at buf[0], 0 = not this, NEED_MORE ---------

def match_can(buf):
    if buf[0] != 0xAA:
        return 0
    if len(buf) < CAN_FRAME_LEN:
        return NEED_MORE
    return CAN_FRAME_LEN if buf[15] == 0x55 else 0


def match_fixed(pattern, wildcard=()):
    """Matcher for a fixed-length command; positions in wildcard may hold any byte."""
    def match(buf):
        for i, b in enumerate(pattern):
            if i >= len(buf):
                return NEED_MORE
            if i not in wildcard and buf[i] != b:
                return 0
        return len(pattern)
    return match


match_adapter_can_mode = match_fixed(b"\x55\x03\xAA\x55")
match_adapter_baud = match_fixed(b"\x55\x05\x00\xAA\x55", wildcard=(2,))

# The board's UART commands: (name, matcher, method name on Device, only in command mode).
# The program wakes the board with ESC (protocol_table.POWER_ON, 0x1B) and then "s" before each
# command; after ESC the board is in command mode, where text commands such as "s", "Uc" and
# "Ul" are taken as commands, not echoed. Plain text leaves command mode.
UART_COMMANDS = [
    ("power-on", match_fixed(b"\x1b"), "on_power_on", False),
    ("wake", match_fixed(b"s"), "on_wake", True),
] + sim_params.UART_COMMANDS + sim_firmware.UART_COMMANDS + sim_calib.UART_COMMANDS


class Device:
    """State of the simulated adapter, board and motor, and the handlers for each message."""

    def __init__(self, send, log, args=None):
        self.send = send
        self.log = log
        self.args = args
        self.cmd_mode = False
        self.can_mode = False
        self.can_baud_code = None
        self.can_handlers = {}  # CAN ID -> method(cmd, can_id, data) returning reply frames

    def on_can(self, msg):
        cmd, dlc = msg[1], msg[2] & 0x3F
        can_id = struct.unpack_from("<I", msg, 3)[0]
        data = bytes(msg[7:15])
        self.log("ev", "can cmd=%02x id=0x%08x len=%d data=%s" % (cmd, can_id, dlc, data.hex()))
        handler = self.can_handlers.get(can_id)
        if handler:
            for reply in handler(cmd, can_id, data[:dlc]):
                self.send(reply)

    def on_adapter_can_mode(self, msg):
        self.can_mode = True
        self.log("ev", "adapter can-mode")

    def on_adapter_baud(self, msg):
        self.can_baud_code = msg[2]
        self.log("ev", "adapter can-baud %d" % msg[2])

    def on_power_on(self, msg):
        self.cmd_mode = True
        self.log("ev", "board power-on")

    def on_wake(self, msg):
        self.log("ev", "board wake")

    def on_text(self, text):
        self.cmd_mode = False
        line = text.rstrip(b"\r\n")
        if line:  # a lone line end left over from an earlier line is dropped
            self.log("ev", "text " + text.hex())
            self.send(b"echo: " + line + b"\r\n")


class Dispatcher:
    """Splits the received byte stream into messages and hands each to the Device."""

    def __init__(self, device):
        self.device = device
        self.matchers = [
            (match_can, device.on_can),
            (match_adapter_can_mode, device.on_adapter_can_mode),
            (match_adapter_baud, device.on_adapter_baud),
        ] + [(self._in_command_mode(m) if cmd else m, getattr(device, h))
             for _, m, h, cmd in UART_COMMANDS]
        self.buf = bytearray()
        self.text = bytearray()
        self.last_rx = time.monotonic()

    def _in_command_mode(self, match):
        return lambda buf: match(buf) if self.device.cmd_mode else 0

    def feed(self, data):
        self.buf += data
        self.last_rx = time.monotonic()
        self._run(flush=False)

    def idle(self):
        """Called when nothing arrived for a while: settles partial frames and pending text."""
        quiet = time.monotonic() - self.last_rx
        if self.buf and quiet >= PARTIAL_IDLE:
            self._run(flush=True)
        if self.text and quiet >= TEXT_IDLE:
            self._flush_text()

    def _run(self, flush):
        while self.buf:
            waiting = False
            for match, handle in self.matchers:
                n = match(self.buf)
                if n > 0:
                    msg = bytes(self.buf[:n])
                    del self.buf[:n]
                    self._flush_text()
                    handle(msg)
                    break
                if n == NEED_MORE:
                    waiting = True
            else:
                if waiting and not flush:
                    return  # a message may still be arriving
                b = self.buf.pop(0)
                self.text.append(b)
                if b in (0x0A, 0x0D):
                    # A line ends: take the rest of a CR LF pair along, then echo it.
                    while self.buf and self.buf[0] in (0x0A, 0x0D):
                        self.text.append(self.buf.pop(0))
                    self._flush_text()

    def _flush_text(self):
        if self.text:
            text = bytes(self.text)
            self.text.clear()
            self.device.on_text(text)


class Stop(Exception):
    pass


def main():
    ap = argparse.ArgumentParser(
        description="Device stand-in (not the real device) on the far end of a pty serial cable.")
    ap.add_argument("--port", required=True, help="pty path of the device end (socat link)")
    ap.add_argument("--log", help="log file (default: <port>.log next to the link)")
    ap.add_argument("--quiet", action="store_true", help="send no periodic tick lines")
    ap.add_argument("--interval", type=float, default=1.0, help="seconds between tick lines")
    sim_params.add_options(ap)
    sim_firmware.add_options(ap)
    sim_calib.add_options(ap)
    sim_motor.add_options(ap)
    sim_canparams.add_options(ap)
    args = ap.parse_args()

    # SIGTERM/SIGINT wake select through a pipe and end the loop.
    rpipe, wpipe = os.pipe()
    os.set_blocking(wpipe, False)
    signal.set_wakeup_fd(wpipe)
    for sig in (signal.SIGTERM, signal.SIGINT):
        signal.signal(sig, lambda *_: None)

    log_path = args.log or args.port + ".log"
    logf = open(log_path, "w", buffering=1)

    def log(kind, text):
        logf.write("%.3f %s %s\n" % (time.time(), kind, text))

    fd = os.open(args.port, os.O_RDWR | os.O_NOCTTY | os.O_NONBLOCK)
    tty.setraw(fd)
    log("ev", "start port=%s" % args.port)

    def send(data):
        try:
            n = os.write(fd, data)
        except BlockingIOError:
            n = 0
        dropped = "" if n == len(data) else "  (dropped %d bytes)" % (len(data) - n)
        log("tx", hexs(data[:n]) + dropped)

    device = Device(send, log, args)
    sim_params.attach(device)
    sim_firmware.attach(device)
    sim_calib.attach(device)
    sim_canparams.attach(device)     # before the motor, which passes these requests on
    sim_motor.attach(device)
    disp = Dispatcher(device)

    tick = 0
    next_tick = time.monotonic() + args.interval
    try:
        while True:
            now = time.monotonic()
            timeout = TEXT_IDLE if (disp.buf or disp.text) else 1.0
            if not args.quiet and not device.cmd_mode:     # no ticks (so no deadline) in command mode
                timeout = max(0.0, min(timeout, next_tick - now))
            r, _, _ = select.select([fd, rpipe], [], [], timeout)
            if rpipe in r:
                raise Stop
            if fd in r:
                try:
                    data = os.read(fd, 4096)
                except BlockingIOError:
                    data = None
                except OSError as e:
                    if e.errno == errno.EIO:  # the other end of the pty is gone
                        raise Stop
                    raise
                if data == b"":
                    raise Stop
                if data:
                    log("rx", hexs(data))
                    disp.feed(data)
            disp.idle()
            if not args.quiet and not device.cmd_mode and time.monotonic() >= next_tick:
                send(b"device: tick %d\r\n" % tick)
                tick += 1
                next_tick = max(next_tick + args.interval, time.monotonic())
    except Stop:
        pass
    finally:
        log("ev", "exit")
        os.close(fd)
        logf.close()
    return 0


if __name__ == "__main__":
    sys.exit(main())
