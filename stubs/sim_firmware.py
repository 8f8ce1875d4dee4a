"""Device stand-in (not the real device): the board's firmware upgrade and version request.

Part of stubs/device_sim.py (which imports it and calls add_options() and attach()). Both
requests come in command mode (after ESC and "s"), as the program sends them:

  version request   "v"  ->  56 <bootloader version u32> <app version u32> <crc32>   13 bytes
                    (u32 little-endian, the four bytes are major.minor.patch.build from the high
                    byte down; crc32 = zlib's crc32 of the 9 bytes before it)
  upgrade frame     5A A5 <index u16> <total u16> <len u16> <block, len bytes> <crc32>
                    (u16 little-endian; len 1..FW_BLOCK_MAX; crc32 of all the bytes before it)
                    ->  "OK\\r\\n" when taken, "ERROR\\r\\n" when the check, the index or the total
                    is wrong (the program sends the frame again), "complete\\r\\n" in place of OK
                    for the last frame. Frame 0 starts a new upgrade; a repeat of the frame just
                    taken (its OK was lost) is answered OK again.

Options (add_options): --fw-out PATH writes the received image there when the last frame is taken;
--fw-error-once [INDEX] answers ERROR once to frame INDEX (default 1) although it is sound.
Log events: "ev fw frame I/T len=N ok|repeat|error <why>", "ev fw complete N bytes",
"ev fw version".
"""

import functools
import struct
import zlib

FW_HEAD = b"\x5a\xa5"
FW_HEADER_LEN = 8          # 5A A5 index total len
FW_BLOCK_MAX = 1024
VERSION_TAG = 0x56
BOOTLOADER_VERSION = 0x01000200   # 1.0.2.0
APP_VERSION = 0x01060805          # 1.6.8.5
NEED_MORE = -1                    # as in device_sim.py


def add_options(ap):
    ap.add_argument("--fw-out", metavar="PATH",
                    help="write the firmware image received by an upgrade to PATH")
    ap.add_argument("--fw-error-once", metavar="INDEX", type=int, nargs="?", const=1,
                    help="answer ERROR once to upgrade frame INDEX (default 1)")


def match_fw_frame(buf):
    """Matcher: length of the upgrade frame at buf[0], 0 if it is none, NEED_MORE if cut short."""
    if buf[0] != FW_HEAD[0]:
        return 0
    if len(buf) < FW_HEADER_LEN:
        return NEED_MORE if buf[:2] in (FW_HEAD, FW_HEAD[:1]) else 0
    if buf[1] != FW_HEAD[1]:
        return 0
    length = struct.unpack_from("<H", buf, 6)[0]
    if not 0 < length <= FW_BLOCK_MAX:
        return 0
    n = FW_HEADER_LEN + length + 4
    return n if len(buf) >= n else NEED_MORE


def match_version(buf):
    return 1 if buf[0] == ord("v") else 0


# (name, matcher, method name on Device, only in command mode), as device_sim.UART_COMMANDS.
UART_COMMANDS = [
    ("fw-frame", match_fw_frame, "on_fw_frame", True),
    ("version", match_version, "on_version", True),
]


class Upgrade:
    """The upgrade under way: the frames taken so far."""

    def __init__(self, args):
        self.out = getattr(args, "fw_out", None)
        self.error_once = getattr(args, "fw_error_once", None)
        self.total = 0
        self.next = 0          # index of the frame expected next
        self.blocks = []


def attach(device):
    """Gives the Device its Upgrade and the handlers named in UART_COMMANDS."""
    device.fw = Upgrade(device.args)
    for name in ("on_fw_frame", "on_version"):
        setattr(device, name, functools.partial(globals()[name], device))


def on_fw_frame(device, msg):
    fw = device.fw
    index, total, length = struct.unpack_from("<HHH", msg, 2)
    block = msg[FW_HEADER_LEN:FW_HEADER_LEN + length]
    crc = struct.unpack_from("<I", msg, len(msg) - 4)[0]
    what = "fw frame %d/%d len=%d " % (index, total, length)

    sound = zlib.crc32(msg[:-4]) == crc
    if sound and index == 0:
        fw.total, fw.next, fw.blocks = total, 0, []
    if not sound:
        why = "error crc"
    elif total != fw.total or index >= total:
        why = "error total"
    elif index == fw.next - 1:
        device.log("ev", what + "repeat")
        device.send(b"OK\r\n")
        return
    elif index != fw.next:
        why = "error index (expected %d)" % fw.next
    elif index == fw.error_once:
        fw.error_once = None
        why = "error asked once"
    else:
        why = None
    if why:
        device.log("ev", what + why)
        device.send(b"ERROR\r\n")
        return

    fw.blocks.append(bytes(block))
    fw.next += 1
    device.log("ev", what + "ok")
    if fw.next < fw.total:
        device.send(b"OK\r\n")
        return
    image = b"".join(fw.blocks)
    if fw.out:
        with open(fw.out, "wb") as f:
            f.write(image)
    device.log("ev", "fw complete %d bytes" % len(image))
    device.send(b"complete\r\n")


def on_version(device, msg):
    device.log("ev", "fw version")
    reply = struct.pack("<BII", VERSION_TAG, BOOTLOADER_VERSION, APP_VERSION)
    device.send(reply + struct.pack("<I", zlib.crc32(reply)))
