#!/usr/bin/env bash
# Starts the serial EIASCII instrument stand-in on a pseudo-terminal pair (stands in for a real
# instrument on an RS232 cable):
#   start.sh [INSTRUMENT ARGS...]   builds modemlines.so and the instrument if needed, makes the pair
#                                   /tmp/valmemex-ttyA (host side) <-> /tmp/valmemex-ttyB (instrument),
#                                   starts the instrument on ttyB, prints the PIDs
#   start.sh stop                   kills what an earlier start started (by PID)
# The host side opens /tmp/valmemex-ttyA under LD_PRELOAD=<this folder>/bin/modemlines.so.
# Instrument args: [family=0690] [version=0102] [address=00] [TAG=VALUE ...] (see Program.cs).
set -eu
here=$(cd "$(dirname "$0")" && pwd)
pids=/tmp/valmemex-eiascii.pids
log=/tmp/valmemex-eiascii.log
hostTty=/tmp/valmemex-ttyA
instTty=/tmp/valmemex-ttyB

if [ "${1:-}" = stop ]; then
  [ -f "$pids" ] || { echo "nothing started"; exit 0; }
  for pid in $(cat "$pids"); do kill "$pid" 2>/dev/null || true; done
  rm -f "$pids"
  echo "stopped"
  exit 0
fi
[ -f "$pids" ] && { echo "already started (PIDs $(cat "$pids" | tr '\n' ' ')); run: $0 stop" >&2; exit 1; }
command -v socat >/dev/null || { echo "socat missing: apt-get install socat" >&2; exit 1; }

mkdir -p "$here/bin"
gcc -shared -fPIC -o "$here/bin/modemlines.so" "$here/modemlines.c" -ldl
exe=$(ls "$here"/bin/*/net48/EiasciiInstrument.exe 2>/dev/null | head -n 1 || true)
if [ -z "$exe" ]; then
  dotnet build "$here/EiasciiInstrument.csproj" -nologo -v q >&2
  exe="$here/bin/Debug/net48/EiasciiInstrument.exe"
fi

socat pty,raw,echo=0,link=$hostTty pty,raw,echo=0,link=$instTty 2>"$log" &
socatPid=$!
for i in $(seq 50); do [ -e $hostTty ] && [ -e $instTty ] && break; sleep 0.1; done
LD_PRELOAD="$here/bin/modemlines.so" mono "$exe" $instTty "$@" >>"$log" 2>&1 &
instPid=$!
printf '%s\n%s\n' "$instPid" "$socatPid" > "$pids"
for i in $(seq 50); do grep -q "EIASCII instrument on" "$log" 2>/dev/null && break; sleep 0.1; done
kill -0 "$instPid" 2>/dev/null || { echo "instrument failed, see $log" >&2; "$0" stop >/dev/null; exit 1; }
echo "instrument PID $instPid, socat PID $socatPid; host port $hostTty with LD_PRELOAD=$here/bin/modemlines.so; log $log"
