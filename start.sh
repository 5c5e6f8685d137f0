#!/usr/bin/env bash
# Starts the program as a user would, with its stand-ins: the spectrometer stand-in on
# /dev/ttyUSB0 behind socat (where the program's port search finds it) and the pty shim preloaded.
# Needs a display; where there is none, run it as: xvfb-run -a ./start.sh
set -euo pipefail
cd "$(dirname "$0")"
dotnet build src -nologo -v q
# The print job's printer: a CUPS queue "PDF" that writes PDF files (to ~/PDF), as default.
command -v cupsd >/dev/null && [ -e /usr/lib/cups/backend/cups-pdf ] || \
  DEBIAN_FRONTEND=noninteractive apt-get install -qq -y cups printer-driver-cups-pdf >/dev/null
pgrep -x cupsd >/dev/null || cupsd
for i in $(seq 50); do lpstat -r >/dev/null 2>&1 && break; sleep 0.1; done
lpstat -p PDF >/dev/null 2>&1 || { lpadmin -p PDF -v cups-pdf:/ -E -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd && lpadmin -d PDF; } >/dev/null 2>&1
dotnet build stubs/SpectrometerStandIn -nologo -v q
bin=stubs/SpectrometerStandIn/bin/Debug/net48
socat PTY,link=/dev/ttyUSB0,raw,echo=0 EXEC:"mono $bin/SpectrometerStandIn.exe" &
standin=$!
trap 'kill $standin 2>/dev/null || true' EXIT
while [ ! -e /dev/ttyUSB0 ]; do sleep 0.1; done
LD_PRELOAD="$PWD/$bin/libptyshim.so" mono src/bin/Debug/net48/Spectrometer_frontend.exe "$@"
