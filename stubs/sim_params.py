"""Device stand-in (not the real device): the board's parameters over the UART.

Part of stubs/device_sim.py (which imports it and calls add_options() and attach()). The board
keeps one parameter set (ESC_INF, 37 fields of 4 bytes in CAN register order, 148 bytes; the old
layout is its first 128 bytes) and its motor parameters (MotorParameter: Rs, Ls, Flux, Damp,
Inertia, 20 bytes; the same values as in ESC_INF). In command mode (after ESC and "s") it answers:

    B3 01 E3                 read all      -> 02 <ESC_INF 148> E3  (old layout: 02 <128> E3)
    B3 03 04 <ESC_INF>       write all     -> B3 03 07
    B3 03 05 <ESC_INF>       write drive   -> B3 03 08
    B3 03 06 <ESC_INF 148>   write tuning  -> B3 03 06
    B4 11 E4                 read motor parameters -> 13 <MotorParameter 20>
    B4 11 12                 recalculate: the motor is measured, its values are kept and sent
                             as for a read
A write carries 148 bytes of ESC_INF, or 128 with --old-layout; the tuning write always carries
148 (the program sends it so in both layouts), of which an old-layout board keeps 128. The board
stores what it got. The log notes each as "ev params read|write|mp-read|mp-recalc ...".

Options: --old-layout, --silent-params (parameter commands are logged but not answered),
--param-fault eof (the read answer ends in 00, not E3) / code (writes answer a wrong result code).
"""

import functools
import struct

SOF_BD3, EOF_BD3 = 0xB3, 0xE3
READ_ALL, DOWNLOAD_ALL, UPLOAD_ALL = 0x01, 0x02, 0x03
WRITE_ALL, WRITE_MP, WRITE_TUNE = 0x04, 0x05, 0x06
ACK_OK, MP_RESULT_OK = 0x07, 0x08
SOF_MP, EOF_MP, MP_READ_ALL, MP_UPDATE_PHASE, MP_UPLOAD = 0xB4, 0xE4, 0x11, 0x12, 0x13

NEED_MORE = -1      # matcher result, as in device_sim.py

# ESC_INF in CAN register order: (name, struct format, starting value).
ESC_FIELDS = [
    ("UV_Value", "f", 12.0), ("KT_Value", "f", 0.096), ("OT_Value", "f", 80.0),
    ("OC_Value", "f", 25.0), ("ACC", "f", 50.0), ("DEC", "f", 50.0), ("MAX_SPD", "f", 30.0),
    ("MST_ID", "I", 0x00), ("ESC_ID", "I", 0x01), ("TIMEOUT", "I", 1000), ("cmode", "I", 1),
    ("Damp", "f", 0.0004), ("Inertia", "f", 0.00025), ("hw_ver", "I", 3), ("sw_ver", "I", 402),
    ("SN", "I", 23051201), ("POLE", "I", 14), ("Rs", "f", 0.25), ("Ls", "f", 0.00012),
    ("Flux", "f", 0.0055), ("Gr", "f", 9.0), ("PMAX", "f", 12.5), ("VMAX", "f", 30.0),
    ("TMAX", "f", 10.0), ("I_BW", "f", 1000.0), ("KP_ASR", "f", 0.03), ("KI_ASR", "f", 0.002),
    ("KP_APR", "f", 30.0), ("KI_APR", "f", 0.0), ("OV_Value", "f", 52.0), ("GREF", "f", 1.0),
    ("GREF2", "f", 10.0),
    # added after the old layout
    ("V_BW", "f", 100.0), ("IQ_cl", "f", 0.8), ("VL_cl", "f", 0.6), ("can_br", "I", 4),
    ("sub_ver", "I", struct.unpack("<I", b"r3.1")[0]),
]
ESC_FORMAT = "<" + "".join(f for _, f, _ in ESC_FIELDS)
ESC_SIZE = struct.calcsize(ESC_FORMAT)      # 148
OLD_ESC_SIZE = ESC_SIZE - 20                # 128
MP_FIELDS = ("Rs", "Ls", "Flux", "Damp", "Inertia")
# What a recalculation measures on the simulated motor.
MEASURED_MOTOR = {"Rs": 0.262, "Ls": 0.000131, "Flux": 0.00571, "Damp": 0.00042, "Inertia": 0.000236}

_board = None       # the running stand-in's Board (attach); the write matcher needs its layout


class Board:
    """The parameter set as the board keeps it: ESC_INF as bytes, in its own layout."""

    def __init__(self, args):
        self.old_layout = bool(getattr(args, "old_layout", False))
        self.silent = bool(getattr(args, "silent_params", False))
        self.fault = getattr(args, "param_fault", None)
        self.esc = bytearray(struct.pack(ESC_FORMAT, *[v for _, _, v in ESC_FIELDS]))

    @property
    def size(self):
        return OLD_ESC_SIZE if self.old_layout else ESC_SIZE

    def values(self):
        names = [n for n, _, _ in ESC_FIELDS]
        return dict(zip(names, struct.unpack(ESC_FORMAT, bytes(self.esc))))

    def set_values(self, **values):
        current = self.values()
        current.update(values)
        self.esc[:] = struct.pack(ESC_FORMAT, *[current[n] for n, _, _ in ESC_FIELDS])

    def motor_parameters(self):
        v = self.values()
        return struct.pack("<5f", *[v[n] for n in MP_FIELDS])


def match_fixed(pattern):
    def match(buf):
        for i, b in enumerate(pattern):
            if i >= len(buf):
                return NEED_MORE
            if buf[i] != b:
                return 0
        return len(pattern)
    return match


def match_write(buf):
    """B3 03 kind + ESC_INF: 148 bytes, or 128 for the old layout's write all / write drive."""
    for i, b in enumerate((SOF_BD3, UPLOAD_ALL)):
        if i >= len(buf):
            return NEED_MORE
        if buf[i] != b:
            return 0
    if len(buf) < 3:
        return NEED_MORE
    if buf[2] not in (WRITE_ALL, WRITE_MP, WRITE_TUNE):
        return 0
    size = ESC_SIZE if buf[2] == WRITE_TUNE or not (_board and _board.old_layout) else OLD_ESC_SIZE
    return 3 + size if len(buf) >= 3 + size else NEED_MORE


# (name, matcher, method name on Device, only in command mode), as device_sim.UART_COMMANDS.
UART_COMMANDS = [
    ("params-read", match_fixed(bytes([SOF_BD3, READ_ALL, EOF_BD3])), "on_params_read", True),
    ("params-write", match_write, "on_params_write", True),
    ("mp-read", match_fixed(bytes([SOF_MP, MP_READ_ALL, EOF_MP])), "on_mp_read", True),
    ("mp-recalc", match_fixed(bytes([SOF_MP, MP_READ_ALL, MP_UPDATE_PHASE])), "on_mp_recalc", True),
]


def add_options(ap):
    ap.add_argument("--old-layout", action="store_true",
                    help="parameters in the old layout (ESC_INF without its last 20 bytes)")
    ap.add_argument("--silent-params", action="store_true",
                    help="do not answer the parameter commands (they are still logged)")
    ap.add_argument("--param-fault", choices=("eof", "code"),
                    help="eof: the read answer ends in 00; code: writes answer a wrong result code")


def attach(dev):
    """Gives the Device its Board and the handlers named in UART_COMMANDS."""
    global _board
    _board = dev.params = Board(dev.args)
    for name in ("on_params_read", "on_params_write", "on_mp_read", "on_mp_recalc"):
        setattr(dev, name, functools.partial(globals()[name], dev))


def _answer(dev, data):
    if not dev.params.silent:
        dev.send(bytes(data))


def on_params_read(dev, msg):
    board = dev.params
    dev.log("ev", "params read layout=%s" % ("old" if board.old_layout else "new"))
    end = 0x00 if board.fault == "eof" else EOF_BD3
    _answer(dev, bytes([DOWNLOAD_ALL]) + bytes(board.esc[:board.size]) + bytes([end]))


def on_params_write(dev, msg):
    board = dev.params
    kind, data = msg[2], msg[3:]
    keep = min(len(data), board.size)
    board.esc[:keep] = data[:keep]
    dev.log("ev", "params write kind=%02x len=%d" % (kind, len(data)))
    code = {WRITE_ALL: ACK_OK, WRITE_MP: MP_RESULT_OK, WRITE_TUNE: WRITE_TUNE}[kind]
    if board.fault == "code":
        code = 0xEE
    _answer(dev, bytes([SOF_BD3, UPLOAD_ALL, code]))


def on_mp_read(dev, msg):
    dev.log("ev", "params mp-read")
    _answer(dev, bytes([MP_UPLOAD]) + dev.params.motor_parameters())


def on_mp_recalc(dev, msg):
    dev.params.set_values(**MEASURED_MOTOR)
    dev.log("ev", "params mp-recalc")
    _answer(dev, bytes([MP_UPLOAD]) + dev.params.motor_parameters())
