#!/usr/bin/env bash
# Builds the program and runs all tests under Xvfb, with the device stand-in's ioctl shim preloaded
# so that Mono's SerialPort opens the stand-in's pty (each test that needs the device starts
# stubs/start.sh --sim-only itself).
set -euo pipefail
REPO=$(cd "$(dirname "$0")/.." && pwd)
mkdir -p "$REPO/stubs/build"
gcc -shared -fPIC -o "$REPO/stubs/build/ioctl_shim.so" "$REPO/stubs/ioctl_shim.c" -ldl
export LD_PRELOAD="$REPO/stubs/build/ioctl_shim.so"
xvfb-run -a dotnet test "$REPO/tests/IAP_Download_USART.Tests" "$@"
