"""Device stand-in (not the real device): the board's side of the encoder calibration.

Part of stubs/device_sim.py (which imports it and calls add_options() and attach()). In command
mode (after ESC and "s") the board answers:

  "Uc"  motor-side encoder: 63 <pole pairs i32> 55, then
          new layout: IdentifyData (65 Rs Ls Flux Damp Inertia), CompensationPoints(256) * npp * 2
                      calibtation_Frame samples (FF refer real), a SOF_OVER frame (66), a pause
                      while the board works out its table (TABLE_PAUSE, inside the program's wait
                      of 1 s and then up to 4.5 s), then compensationTable (6A, 256 f32);
          old layout (--old-calib): 256 * npp * 2 old_calibtation_Frame samples (FF refer real
                      err raw cnt crc32); the board then waits for the program's table.
  "Ul"  output-shaft encoder:
          new layout: calibtationOut_Frame samples (68 refer fbk ad_h1 ad_h2), a SOF_WAIT frame
                      (6B), a pause, then compensationTable (69, 256 f32);
          old layout: old_calibtationOut_Frame (refer fbk err ad_h1 ad_h2 crc32) frames: an
                      approach move (68), the start marker 74 (ad_h1 = pole pairs, ad_h2 = gear
                      step), 4096 * gear step samples (69) over one output turn, the end marker 90;
                      the board then waits for the program's hall table.
  D2 <256 f32> <crc32>     the motor-side table (calibtation_data, 1029 bytes)
  D3 <4096 u16> <crc32>    the output-shaft hall table (8197 bytes)
                           both are CRC-checked and logged (the program reads no answer).

A run goes out at the pace of a serial line at --baud (10 bits a byte), as a board's UART sends it.
The frames come from a formula: the reference angle sweeps one mechanical turn (npp electrical
turns) forward and back; the measured angle carries an offset and a small periodic error; the
output shaft's reference sweeps one turn with its own small error, and its two hall channels are a
sine and a cosine of that angle. The log notes "ev calib motor|output layout=... ", "ev calib sent
N frames", "ev calib table crc=ok|bad ..." and "ev calib hall-table crc=ok|bad ...".

Options: --old-calib (old frame layouts), --calib-npp N (pole pairs, default 2), --baud N (the
line's rate, default 115200, the program's default),
--silent-calib (the calibration commands are logged but not answered),
--corrupt-calib [N] (sample frame N of the run, default 100, is corrupted: a CRC that does not
match in the old layouts, a wrong start byte in the new ones).
"""

import functools
import math
import struct
import threading
import time
import zlib

NPP_SOF, NPP_EOF = 0x63, 0x55
SOF_IDENTIFY = 0x65
SOF_CALIBRATE, SOF_OVER = 0xFF, 0x66
SOF_CALIBRATE_OUT, SOF_ST, SOF_JS, SOF_WAIT = 0x68, 0x69, 0x6A, 0x6B
OUT_START, OUT_END = 74, 90
SOF_TABLE, SOF_HALL = 210, 0xD3

COMP_POINTS = 256           # CompensationPoints
ENCODER_COUNTS = 16384      # raw counts per motor-side turn
HALL_POINTS = 4096          # hall table entries per output turn
GEAR_STEP = 1               # samples per hall table entry (ad_h2 of the start marker)
APPROACH_FRAMES = 256       # old output layout: frames before the start marker
TABLE_LEN = 1 + COMP_POINTS * 4 + 4
HALL_LEN = 1 + HALL_POINTS * 2 + 4
IDENTIFY = (0.262, 0.000131, 0.00571, 0.00042, 0.000236)   # Rs Ls Flux Damp Inertia

CHUNK = 64                  # bytes sent at a time, each when the line would have carried the last
BITS_PER_BYTE = 10          # start bit, 8 data bits, stop bit
TABLE_PAUSE = 2.0           # s between the end frame and the board's compensation table

NEED_MORE = -1              # matcher result, as in device_sim.py
TWO_PI = 2 * math.pi


def match_fixed(pattern):
    def match(buf):
        for i, b in enumerate(pattern):
            if i >= len(buf):
                return NEED_MORE
            if buf[i] != b:
                return 0
        return len(pattern)
    return match


def match_length(sof, length):
    def match(buf):
        if buf[0] != sof:
            return 0
        return length if len(buf) >= length else NEED_MORE
    return match


# (name, matcher, method name on Device, only in command mode), as device_sim.UART_COMMANDS.
UART_COMMANDS = [
    ("calib-motor", match_fixed(b"Uc"), "on_calib_motor", True),
    ("calib-output", match_fixed(b"Ul"), "on_calib_output", True),
    ("calib-table", match_length(SOF_TABLE, TABLE_LEN), "on_calib_table", True),
    ("calib-hall-table", match_length(SOF_HALL, HALL_LEN), "on_calib_hall_table", True),
]


def add_options(ap):
    ap.add_argument("--old-calib", action="store_true",
                    help="calibration in the old frame layouts (frames with count and CRC32)")
    ap.add_argument("--calib-npp", type=int, default=2, help="pole pairs of the motor (default 2)")
    ap.add_argument("--baud", type=int, default=115200,
                    help="line rate that calibration runs are sent at (default 115200)")
    ap.add_argument("--silent-calib", action="store_true",
                    help="do not answer the calibration commands (they are still logged)")
    ap.add_argument("--corrupt-calib", type=int, nargs="?", const=100, default=None, metavar="N",
                    help="corrupt sample frame N of a calibration run (default 100)")


def attach(dev):
    """Gives the Device its calibration state and the handlers named in UART_COMMANDS."""
    dev.calib = Calibration(dev)
    for name in ("on_calib_motor", "on_calib_output", "on_calib_table", "on_calib_hall_table"):
        setattr(dev, name, functools.partial(globals()[name], dev))


def crc32(data):
    return zlib.crc32(bytes(data)) & 0xFFFFFFFF     # the program's crc.GetCRC32


def wrap(angle):
    """Into (-pi, pi]."""
    angle = math.fmod(angle + math.pi, TWO_PI)
    if angle <= 0:
        angle += TWO_PI
    return angle - math.pi


def motor_error(theta, npp):
    """Measured minus reference motor-side angle (rad): offset and a small periodic error."""
    return 0.3 + 0.012 * math.sin(theta) + 0.006 * math.sin(2 * theta + 0.5) + 0.003 * math.sin(npp * theta)


def output_error(theta):
    """Output-shaft encoder reading minus its reference (rad)."""
    return 0.01 * math.sin(theta) + 0.004 * math.sin(2 * theta + 1.0)


def hall(theta):
    """The two hall AD channels at output angle theta."""
    return int(2048 + 1200 * math.sin(theta)), int(2048 + 1200 * math.cos(theta))


class Calibration:
    """One run at a time, sent from a thread so the dispatcher keeps reading."""

    def __init__(self, dev):
        args = dev.args
        self.dev = dev
        self.old = bool(getattr(args, "old_calib", False))
        self.npp = max(1, getattr(args, "calib_npp", 2) or 2)
        self.byte_time = BITS_PER_BYTE / (getattr(args, "baud", 115200) or 115200)
        self.silent = bool(getattr(args, "silent_calib", False))
        self.corrupt = getattr(args, "corrupt_calib", None)
        self.stop = threading.Event()
        self.thread = None

    def start(self, frames):
        """Stops a run still going, then sends the parts of frames (bytes or a pause in s)."""
        if self.thread is not None:
            self.stop.set()
            self.thread.join(2)
        self.stop = threading.Event()
        self.thread = threading.Thread(target=self._send, args=(frames, self.stop), daemon=True)
        self.thread.start()

    def _send(self, parts, stop):
        pending = bytearray()
        for part in parts:
            if stop.is_set():
                return
            if isinstance(part, float):
                self._flush(pending, stop)
                stop.wait(part)
                continue
            pending += part
            if len(pending) >= CHUNK:
                self._flush(pending, stop)
        self._flush(pending, stop)

    def _flush(self, pending, stop):
        line_free = time.monotonic()
        while pending and not stop.is_set():
            self.dev.send(bytes(pending[:CHUNK]))
            line_free += min(CHUNK, len(pending)) * self.byte_time
            del pending[:CHUNK]
            stop.wait(max(0.0, line_free - time.monotonic()))

    def damage(self, index, frame, has_crc):
        """The corrupted copy of sample frame index, if --corrupt-calib names it."""
        if self.corrupt != index:
            return frame
        frame = bytearray(frame)
        if has_crc:
            frame[-1] ^= 0x5A           # the CRC no longer matches
        else:
            frame[0] = 0x00             # no known start byte
        self.dev.log("ev", "calib corrupt frame %d" % index)
        return bytes(frame)


# --- "Uc": motor side ---------------------------------------------------------------------------

def motor_samples(npp):
    """(refer, real, err, raw) of the forward and backward sweep: 256 * npp * 2 samples."""
    n = COMP_POINTS * npp
    for k in range(2 * n):
        forward = k < n
        index = k if forward else 2 * n - 1 - k
        refer = TWO_PI * index / n
        measured = refer + motor_error(refer, npp) + (0.002 if forward else -0.002)
        raw = int(round(measured / TWO_PI * ENCODER_COUNTS)) % ENCODER_COUNTS
        real = raw * TWO_PI / ENCODER_COUNTS
        yield refer, real, wrap(real - refer), raw


def motor_table(npp):
    """The board's own compensation table (new layout): the periodic error in counts, negated."""
    return [-(motor_error(TWO_PI * i / COMP_POINTS, npp) - 0.3) / TWO_PI * ENCODER_COUNTS
            for i in range(COMP_POINTS)]


def motor_run(cal):
    npp = cal.npp
    yield struct.pack("<BiB", NPP_SOF, npp, NPP_EOF)
    count = 0
    if cal.old:
        for count, (refer, real, err, raw) in enumerate(motor_samples(npp)):
            body = struct.pack("<BfffHH", SOF_CALIBRATE, refer, real, err, raw, count & 0xFFFF)
            yield cal.damage(count, body + struct.pack("<I", crc32(body)), True)
    else:
        yield struct.pack("<B5f", SOF_IDENTIFY, *IDENTIFY)
        for count, (refer, real, _, _) in enumerate(motor_samples(npp)):
            yield cal.damage(count, struct.pack("<Bff", SOF_CALIBRATE, refer, real), False)
        yield struct.pack("<Bff", SOF_OVER, 0.0, 0.0)
        yield TABLE_PAUSE
        yield struct.pack("<B256f", SOF_JS, *motor_table(npp))
    cal.dev.log("ev", "calib sent %d frames" % (count + 1))


def on_calib_motor(dev, msg):
    cal = dev.calib
    dev.log("ev", "calib motor layout=%s npp=%d%s" % ("old" if cal.old else "new", cal.npp,
                                                     " (silent)" if cal.silent else ""))
    if not cal.silent:
        cal.start(motor_run(cal))


# --- "Ul": output shaft -------------------------------------------------------------------------

def output_samples(count, start):
    """(refer, fbk, err, ad_h1, ad_h2) over one output turn from angle start. err is refer - fbk
    as the board works it out, without wrapping, so it jumps by 2 pi where only fbk wrapped."""
    for j in range(count):
        refer = wrap(start + TWO_PI * j / count)
        fbk = wrap(refer + output_error(refer))
        h1, h2 = hall(refer)
        yield refer, fbk, refer - fbk, h1, h2


def output_table():
    return [output_error(wrap(TWO_PI * i / COMP_POINTS)) / TWO_PI * HALL_POINTS for i in range(COMP_POINTS)]


def old_out_frame(sof, refer, fbk, err, h1, h2):
    body = struct.pack("<BfffHH", sof, refer, fbk, err, h1, h2)
    return body + struct.pack("<I", crc32(body))


def output_run(cal):
    start = -math.pi + 0.3 * TWO_PI     # the output encoder's zero lies inside the run
    count = 0
    if cal.old:
        samples = HALL_POINTS * GEAR_STEP
        for i in range(APPROACH_FRAMES):
            refer = start - 0.2 + 0.2 * i / APPROACH_FRAMES
            fbk = wrap(refer + output_error(refer))
            h1, h2 = hall(refer)
            if i == 0 and h1 & 0xFF == SOF_CALIBRATE_OUT:
                h1 += 1     # byte 13 of the first frame tells the layouts apart: not 0x68 here
            yield cal.damage(count, old_out_frame(SOF_CALIBRATE_OUT, refer, fbk, refer - fbk, h1, h2), True)
            count += 1
        yield old_out_frame(OUT_START, 0.0, 0.0, 0.0, cal.npp, GEAR_STEP)
        for sample in output_samples(samples, start):
            yield cal.damage(count, old_out_frame(SOF_ST, *sample), True)
            count += 1
        yield old_out_frame(OUT_END, 0.0, 0.0, 0.0, 0, 0)
    else:
        for refer, fbk, _, h1, h2 in output_samples(HALL_POINTS, start):
            yield cal.damage(count, struct.pack("<BffHH", SOF_CALIBRATE_OUT, refer, fbk, h1, h2), False)
            count += 1
        yield struct.pack("<BffHH", SOF_WAIT, 0.0, 0.0, 0, 0)
        yield TABLE_PAUSE
        yield struct.pack("<B256f", SOF_ST, *output_table())
    cal.dev.log("ev", "calib sent %d frames" % count)


def on_calib_output(dev, msg):
    cal = dev.calib
    dev.log("ev", "calib output layout=%s%s" % ("old" if cal.old else "new",
                                                " (silent)" if cal.silent else ""))
    if not cal.silent:
        cal.start(output_run(cal))


# --- the tables the program sends back ----------------------------------------------------------

def _check(dev, msg, what, summary):
    ok = struct.unpack_from("<I", msg, len(msg) - 4)[0] == crc32(msg[:-4])
    dev.log("ev", "calib %s crc=%s %s" % (what, "ok" if ok else "bad", summary))


def on_calib_table(dev, msg):
    lut = struct.unpack_from("<256f", msg, 1)
    _check(dev, msg, "table", "lut[0..3]=" + ",".join("%.2f" % v for v in lut[:4]))


def on_calib_hall_table(dev, msg):
    lut = struct.unpack_from("<4096H", msg, 1)
    _check(dev, msg, "hall-table", "lut[0..3]=%s lut[4095]=%d" % (",".join(map(str, lut[:4])), lut[-1]))
