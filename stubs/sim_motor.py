"""Device stand-in (not the real device): the motor on the CAN side of the USB-to-CAN adapter.

Part of stubs/device_sim.py (which imports it and calls add_options() and attach()). The motor has
a slave ID (default 0x01) and a master ID (default 0x00), as the program's SlaveID and MasterID
start. It takes the CAN frames the adapter passes on (Device.can_handlers) and answers:

  on the slave ID          MIT frame, 8 bytes: p 16 bits, v, kp, kd, t 12 bits each, big-endian
  on 0x100 + slave         position: p float, v float (little-endian), 8 bytes
  on 0x200 + slave         velocity: v float, 4 bytes
  on 0x300 + slave         PVT: p float, v u16 (0.01 rad/s), i u16 (1/10000 of T_MAX), 8 bytes
      -> from the master ID, 8 bytes: state << 4 | slave & 0x0F, p u16, v 12 bits, t 12 bits,
         driver temperature, motor temperature (p, v, t over -12.5..12.5, -30..30, -10..10)
  FF FF FF FF FF FF FF FC / FD / FE on any of the four IDs: enable (state 1) / disable (state 0) /
      the present position becomes zero; answered with the same feedback
  on 0x7FF  55 00 00 AA          -> on 0x7FF, 4 bytes: 55 slave master AA
            AA slave master 55   the motor takes the new IDs and answers as for the query
The motor moves only while enabled and without fault: MIT by its torque law on a small inertia,
position and PVT toward the commanded position within the commanded speed, velocity toward the
commanded speed. Frames for other IDs, of a length that does not fit, or sent while the adapter's
CAN baud rate (55 05 code AA 55) differs from the motor's, get no answer. Other 0x7FF requests go
to the handler that held 0x7FF before attach(), if any (the parameter registers, sim_canparams.py).

Options: --slave-id, --master-id, --fault CODE (state code in every feedback, e.g. 8 over-voltage;
the motor then neither enables nor moves), --motor-can-baud CODE (the motor's CAN baud code,
default 4 = 1M, the position in the program's list).
Log events: "ev motor <what> ...", e.g. "ev motor mit p=1.000 v=0.000 kp=10.0 kd=1.00 t=0.00",
"ev motor enable", "ev motor ids slave=0x02 master=0x03", "ev motor ignored ...".
"""

import functools
import struct
import time

CMD_SEND_DATA = 0x01
CONFIG_ID = 0x7FF
P_MAX, V_MAX, T_MAX = 12.5, 30.0, 10.0
KP_MAX, KD_MAX = 500.0, 5.0
INERTIA = 0.01          # kg*m2 at the output
FRICTION = 0.02         # N*m per rad/s
POS_GAIN = 20.0         # 1/s, position and PVT modes: speed asked per rad of error
ACCEL = 200.0           # rad/s2, position, velocity and PVT modes
STEP = 0.001            # s, integration step
MAX_GAP = 0.1           # s, at most this much motion is simulated between two frames
SPECIAL = {0xFC: "enable", 0xFD: "disable", 0xFE: "zero"}


def add_options(ap):
    num = functools.partial(int, base=0)
    ap.add_argument("--slave-id", type=num, default=0x01, help="the motor's CAN ID (default 0x01)")
    ap.add_argument("--master-id", type=num, default=0x00, help="the ID it answers from (default 0x00)")
    ap.add_argument("--fault", type=num, metavar="CODE",
                    help="report this state code (8 over-voltage .. 14 overload) and do not move")
    ap.add_argument("--motor-can-baud", type=num, default=4, metavar="CODE",
                    help="the motor's CAN baud rate code (0 125K .. 4 1M, default 4)")


def attach(dev):
    """Gives the Device its motor (dev.motor) and registers the motor's CAN IDs."""
    dev.motor = Motor(dev)
    dev.motor.register()


def _frame(can_id, data):
    """One 16-byte adapter frame AA 01 len id(4, LE) data(8) 55, as device_sim.can_frame."""
    return (bytes([0xAA, CMD_SEND_DATA, len(data)]) + struct.pack("<I", can_id)
            + bytes(data).ljust(8, b"\x00") + b"\x55")


def float_to_uint(x, x_min, x_max, bits):
    x = min(max(x, x_min), x_max)
    return int((x - x_min) * ((1 << bits) - 1) / (x_max - x_min))


def uint_to_float(x, x_min, x_max, bits):
    return x * (x_max - x_min) / ((1 << bits) - 1) + x_min


def _clamp(x, limit):
    return min(max(x, -limit), limit)


class Motor:
    def __init__(self, dev):
        args = dev.args
        self.dev = dev
        self.slave = getattr(args, "slave_id", 0x01) & 0x7FF
        self.master = getattr(args, "master_id", 0x00) & 0x7FF
        self.fault = getattr(args, "fault", None)
        self.baud = getattr(args, "motor_can_baud", 4)
        self.enabled = False
        self.p = self.v = self.t = 0.0
        self.driver_temp = self.motor_temp = 30.0
        self.target = None          # (mode, values) of the last control frame
        self.last = time.monotonic()
        self.ids = []
        self.other_config = None    # the 0x7FF handler registered before this motor

    # --- IDs ------------------------------------------------------------------------------
    def register(self):
        handlers = self.dev.can_handlers
        for can_id in self.ids:
            handlers.pop(can_id, None)
        self.ids = [self.slave, 0x100 + self.slave, 0x200 + self.slave, 0x300 + self.slave]
        for can_id in self.ids:
            handlers[can_id] = self.on_control
        if handlers.get(CONFIG_ID) not in (None, self.on_config):
            self.other_config = handlers[CONFIG_ID]
        handlers[CONFIG_ID] = self.on_config
        if hasattr(self.dev, "params"):     # the board's MST_ID / ESC_ID (sim_params) follow them
            self.dev.params.set_values(MST_ID=self.master, ESC_ID=self.slave)

    def on_config(self, cmd, can_id, data):
        if cmd != CMD_SEND_DATA or len(data) < 4 or not self.bus_ok():
            return []
        if data[:4] == b"\x55\x00\x00\xaa":
            self.dev.log("ev", "motor id query")
        elif data[0] == 0xAA and data[3] == 0x55:
            self.slave, self.master = data[1], data[2]
            self.register()
            self.dev.log("ev", "motor ids slave=0x%02x master=0x%02x" % (self.slave, self.master))
        elif self.other_config:
            return self.other_config(cmd, can_id, data)
        else:
            self.dev.log("ev", "motor ignored 0x7ff " + data.hex())
            return []
        return [_frame(CONFIG_ID, bytes([0x55, self.slave & 0xFF, self.master & 0xFF, 0xAA]))]

    def bus_ok(self):
        """The adapter talks to the motor only at the motor's CAN baud rate (once it was set)."""
        code = self.dev.can_baud_code
        return code is None or code == self.baud

    # --- control frames -------------------------------------------------------------------
    def on_control(self, cmd, can_id, data):
        mode = can_id >> 8
        if cmd != CMD_SEND_DATA or not self.bus_ok():
            return []
        self.advance()
        if len(data) == 8 and data[:7] == b"\xff" * 7 and data[7] in SPECIAL:
            self.special(SPECIAL[data[7]])
        elif len(data) == (4 if mode == 2 else 8):
            self.target = (mode, self.decode(mode, data))
            self.dev.log("ev", "motor %s %s" % (("mit", "pos", "vel", "pvt")[mode], " ".join(
                "%s=%.3f" % item for item in self.target[1].items())))
        else:
            self.dev.log("ev", "motor ignored id=0x%03x len=%d" % (can_id, len(data)))
            return []
        return [_frame(self.master, self.feedback())]

    def special(self, what):
        if what == "enable":
            self.enabled = self.fault is None
        elif what == "disable":
            self.enabled = False
            self.v = self.t = 0.0
        else:
            self.p = 0.0
        self.dev.log("ev", "motor " + what + ("" if self.fault is None else " (fault %d)" % self.fault))

    @staticmethod
    def decode(mode, data):
        if mode == 0:
            p = data[0] << 8 | data[1]
            v = data[2] << 4 | data[3] >> 4
            kp = (data[3] & 0x0F) << 8 | data[4]
            kd = data[5] << 4 | data[6] >> 4
            t = (data[6] & 0x0F) << 8 | data[7]
            return {"p": uint_to_float(p, -P_MAX, P_MAX, 16), "v": uint_to_float(v, -V_MAX, V_MAX, 12),
                    "kp": uint_to_float(kp, 0, KP_MAX, 12), "kd": uint_to_float(kd, 0, KD_MAX, 12),
                    "t": uint_to_float(t, -T_MAX, T_MAX, 12)}
        if mode == 1:
            p, v = struct.unpack("<ff", data)
            return {"p": _clamp(p, P_MAX), "v": abs(v)}
        if mode == 2:
            return {"v": struct.unpack("<f", data)[0]}
        p, v, i = struct.unpack("<fHH", data)
        return {"p": _clamp(p, P_MAX), "v": v / 100.0, "i": i / 10000.0}

    # --- motion ---------------------------------------------------------------------------
    def advance(self):
        """Moves the motor over the time since the last frame, in STEP steps."""
        now = time.monotonic()
        gap, self.last = min(now - self.last, MAX_GAP), now
        if not self.enabled or self.fault is not None or self.target is None:
            return
        for _ in range(max(1, int(round(gap / STEP)))):
            self.step(STEP)
        self.motor_temp += (30.0 + 3.0 * abs(self.t) - self.motor_temp) * min(1.0, gap)
        self.driver_temp += (32.0 + 2.0 * abs(self.t) - self.driver_temp) * min(1.0, gap)

    def step(self, h):
        mode, c = self.target
        if mode == 0:
            t = c["kp"] * (c["p"] - self.p) + c["kd"] * (c["v"] - self.v) + c["t"]
            self.t = _clamp(t, T_MAX)
            self.v = _clamp(self.v + (self.t - FRICTION * self.v) / INERTIA * h, V_MAX)
        else:
            limit = T_MAX * min(c["i"], 1.0) if mode == 3 else T_MAX
            want = c["v"] if mode == 2 else _clamp(POS_GAIN * (c["p"] - self.p), c["v"])
            accel = min(ACCEL, limit / INERTIA)
            v = self.v + _clamp(_clamp(want, V_MAX) - self.v, accel * h)
            self.t = _clamp(INERTIA * (v - self.v) / h + FRICTION * v, limit)
            self.v = v
        # Position is reported within -P_MAX..P_MAX and wraps beyond it.
        self.p = (self.p + self.v * h + P_MAX) % (2 * P_MAX) - P_MAX

    def feedback(self):
        state = self.fault if self.fault is not None else int(self.enabled)
        p = float_to_uint(self.p, -P_MAX, P_MAX, 16)
        v = float_to_uint(self.v, -V_MAX, V_MAX, 12)
        t = float_to_uint(self.t, -T_MAX, T_MAX, 12)
        return bytes([(state & 0x0F) << 4 | (self.slave & 0x0F), p >> 8, p & 0xFF, v >> 4,
                      (v & 0x0F) << 4 | t >> 8, t & 0xFF,
                      int(round(self.driver_temp)) & 0xFF, int(round(self.motor_temp)) & 0xFF])
