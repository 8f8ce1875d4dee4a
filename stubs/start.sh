#!/usr/bin/env bash
# Device stand-in (not the real device): starts the program against a simulated driver board.
#
# Builds the ioctl shim (stubs/build/ioctl_shim.so), makes a serial cable out of a socat pty pair,
# links the program's end at $SIM_TTY so it shows in the program's port list, starts
# stubs/device_sim.py on the other end, then runs the program under Mono with the shim preloaded
# (in xvfb-run when there is no $DISPLAY). Everything it started is stopped when the program exits.
#
#   stubs/start.sh              the program with the stand-in
#   stubs/start.sh --sim-only   cable and simulator only, until stopped (for tests, which preload
#                               the shim themselves); prints the port, log and shim paths
# Environment:
#   SIM_TTY   program-side port name (default /dev/ttyUSB9; if it cannot be made, the temp link)
#   SIM_LOG   simulator log file (default: in the temp dir, removed at exit)
#   SIM_OPTS  extra options for device_sim.py, e.g. "--quiet"
set -euo pipefail

STUBS=$(cd "$(dirname "$0")" && pwd)
REPO=$(dirname "$STUBS")
EXE=$REPO/bin/Debug/net48/IAP_Download_USART.exe
SIM_TTY=${SIM_TTY:-/dev/ttyUSB9}
SIM_ONLY=0
[ "${1:-}" = --sim-only ] && SIM_ONLY=1

# Shim: built under a temp name and renamed, so a running process keeps its copy intact.
mkdir -p "$STUBS/build"
echo '*' > "$STUBS/build/.gitignore"
SHIM=$STUBS/build/ioctl_shim.so
gcc -shared -fPIC -o "$SHIM.$$" "$STUBS/ioctl_shim.c" -ldl
mv -f "$SHIM.$$" "$SHIM"

TMP=$(mktemp -d /tmp/device-sim.XXXXXX)
LOG=${SIM_LOG:-$TMP/device_sim.log}
SOCAT_PID= SIM_PID= TTY_LINK=
cleanup() {
    set +e
    [ -n "$SIM_PID" ] && kill "$SIM_PID" 2>/dev/null && wait "$SIM_PID"
    [ -n "$SOCAT_PID" ] && kill "$SOCAT_PID" 2>/dev/null && wait "$SOCAT_PID" 2>/dev/null
    [ -n "$TTY_LINK" ] && rm -f "$TTY_LINK"
    rm -rf "$TMP"
}
trap cleanup EXIT
trap 'exit 143' TERM INT HUP

if [ -L "$SIM_TTY" ] && [ ! -e "$SIM_TTY" ]; then rm -f "$SIM_TTY"; fi  # before socat takes a pts
socat pty,raw,echo=0,link="$TMP/prog" pty,raw,echo=0,link="$TMP/dev" 2>"$TMP/socat.err" &
SOCAT_PID=$!
for _ in $(seq 50); do [ -e "$TMP/prog" ] && [ -e "$TMP/dev" ] && break; sleep 0.1; done
[ -e "$TMP/dev" ] || { cat "$TMP/socat.err" >&2; echo "socat made no pty pair" >&2; exit 1; }

# Program-side name: a stale link (target gone) is replaced, anything else is left alone.
PORT=$TMP/prog
if [ -e "$SIM_TTY" ] || [ -L "$SIM_TTY" ]; then
    echo "start.sh: $SIM_TTY exists (in use?); using $PORT (set SIM_TTY to choose another name)" >&2
elif ln -s "$(readlink -f "$TMP/prog")" "$SIM_TTY" 2>/dev/null; then
    PORT=$SIM_TTY TTY_LINK=$SIM_TTY
else
    echo "start.sh: cannot create $SIM_TTY; using $PORT" >&2
fi

rm -f "$LOG"
# shellcheck disable=SC2086  # SIM_OPTS is split into options on purpose
python3 "$STUBS/device_sim.py" --port "$TMP/dev" --log "$LOG" ${SIM_OPTS:-} &
SIM_PID=$!
for _ in $(seq 50); do grep -qs ' ev start' "$LOG" && break; sleep 0.1; done

echo "port: $PORT"
echo "log: $LOG"
echo "shim: $SHIM"

if [ $SIM_ONLY = 1 ]; then
    wait "$SIM_PID" || true
    SIM_PID=
    exit 0
fi

[ -f "$EXE" ] || (cd "$REPO" && dotnet build)
RUN=(env LD_PRELOAD="$SHIM" mono "$EXE")
[ -n "${DISPLAY:-}" ] || RUN=(xvfb-run -a "${RUN[@]}")
"${RUN[@]}"
