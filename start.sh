#!/usr/bin/env bash
# Starts the program as a user would, with its stand-ins: the spectrometer stand-in on
# /dev/ttyUSB0 behind socat (where the program's port search finds it) and the pty shim preloaded.
# Needs a display; where there is none, run it as: xvfb-run -a ./start.sh
set -euo pipefail
cd "$(dirname "$0")"
dotnet build src -nologo -v q
dotnet build stubs/SpectrometerStandIn -nologo -v q
bin=stubs/SpectrometerStandIn/bin/Debug/net48
socat PTY,link=/dev/ttyUSB0,raw,echo=0 EXEC:"mono $bin/SpectrometerStandIn.exe" &
standin=$!
trap 'kill $standin 2>/dev/null || true' EXIT
while [ ! -e /dev/ttyUSB0 ]; do sleep 0.1; done
LD_PRELOAD="$PWD/$bin/libptyshim.so" mono src/bin/Debug/net48/Spectrometer_frontend.exe "$@"
