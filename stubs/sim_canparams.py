"""Device stand-in (not the real device): the motor's parameter registers over CAN.

Part of stubs/device_sim.py, which imports it and calls add_options() and attach(), the latter
before sim_motor.attach(), so that the motor passes on to on_request() the 0x7FF requests that are
not its ID query or ID set. The registers are the board's parameter set kept by sim_params.py
(dev.params): register n (0..36) is ESC_INF field n in declaration order, so a UART read and a CAN
read agree; register 37 is the bootloader version (sim_firmware.BOOTLOADER_VERSION, read only).
Requests come on 0x7FF, 8 bytes, with the motor's slave ID in data byte 0 (others are not for it):

    id 00 33 n -- -- -- --   read register n      -> id 00 33 n value
    id 00 55 n value         write register n     -> id 00 55 n value (the value now held)
    id 00 AA n -- -- -- --   store register n     -> id 00 AA n value
each answered from the motor's master ID with 8 bytes; value is the field's 4 bytes, little-endian
(float or u32 as the field is). A written MST_ID / ESC_ID (registers 7, 8) is held for the board's
next start: the motor keeps answering on its present IDs, which the 0x7FF ID set changes (and
copies into registers 7, 8, see sim_motor.Motor.register).

Option: --silent-canparams (the requests are logged but not answered).
Log events: "ev canparams read|write|store N NAME=VALUE", "ev canparams ignored ...".
"""

import functools
import struct

import sim_firmware
import sim_motor
import sim_params

READ, WRITE, STORE = 0x33, 0x55, 0xAA
OPS = {READ: "read", WRITE: "write", STORE: "store"}
BOOTLOADER_REGISTER = len(sim_params.ESC_FIELDS)        # 37


def add_options(ap):
    ap.add_argument("--silent-canparams", action="store_true",
                    help="do not answer the CAN parameter requests (they are still logged)")


def attach(dev):
    """Takes 0x7FF on the Device's CAN bus; sim_motor.attach() then passes these requests on."""
    dev.can_handlers[sim_motor.CONFIG_ID] = functools.partial(on_request, dev)


def _register(dev, n):
    """(name, format, the 4 value bytes) of register n, or None when there is no such register."""
    if n < BOOTLOADER_REGISTER:
        name, fmt, _ = sim_params.ESC_FIELDS[n]
        return name, fmt, bytes(dev.params.esc[4 * n:4 * n + 4])
    if n == BOOTLOADER_REGISTER:
        return "BootloaderVer", "I", struct.pack("<I", sim_firmware.BOOTLOADER_VERSION)
    return None


def on_request(dev, cmd, can_id, data):
    motor = dev.motor
    if len(data) != 8 or data[0] != motor.slave & 0xFF or data[2] not in OPS:
        dev.log("ev", "canparams ignored 0x7ff " + data.hex())
        return []
    op, n = data[2], data[3]
    if _register(dev, n) is None:
        dev.log("ev", "canparams ignored %s %d" % (OPS[op], n))
        return []
    if op == WRITE and n < BOOTLOADER_REGISTER:
        dev.params.esc[4 * n:4 * n + 4] = data[4:8]
    name, fmt, value = _register(dev, n)
    text = ("%g" if fmt == "f" else "%d") % struct.unpack("<" + fmt, value)
    dev.log("ev", "canparams %s %d %s=%s" % (OPS[op], n, name, text))
    if getattr(dev.args, "silent_canparams", False):
        return []
    return [sim_motor._frame(motor.master, bytes([motor.slave & 0xFF, 0x00, op, n]) + value)]
