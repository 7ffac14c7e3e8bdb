#!/usr/bin/env bash
# Starts the serial EIASCII instrument stand-in on a pseudo-terminal pair (stands in for a real
# instrument on an RS232 cable):
#   start.sh [INSTRUMENT ARGS...]   builds modemlines.so and the instrument if needed, makes the pair
#                                   /tmp/valmemex-ttyA (host side) <-> /tmp/valmemex-ttyB (instrument),
#                                   starts the instrument on ttyB, prints the PIDs
#   start.sh stop                   kills what an earlier start started (by PID)
# The host side opens /tmp/valmemex-ttyA under LD_PRELOAD=<this folder>/bin/modemlines.so.
# VALMEMEX_TTY=/some/base (default /tmp/valmemex-tty) gives another pair, <base>A <-> <base>B, with
# its own <base>.pids and <base>.log, so that a test run and a hand run don't meet.
# Instrument args: [family=0690] [version=0102] [address=00] [TAG=VALUE ...] (see Program.cs).
set -eu
here=$(cd "$(dirname "$0")" && pwd)
base=${VALMEMEX_TTY:-/tmp/valmemex-tty}
pids=$base.pids
log=$base.log
hostTty=${base}A
instTty=${base}B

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
[ "$here/bin/modemlines.so" -nt "$here/modemlines.c" ] || gcc -shared -fPIC -o "$here/bin/modemlines.so" "$here/modemlines.c" -ldl
exe=$(ls "$here"/bin/*/net48/EiasciiInstrument.exe 2>/dev/null | head -n 1 || true)
if [ -z "$exe" ]; then
  dotnet build "$here/EiasciiInstrument.csproj" -nologo -v q >&2
  exe="$here/bin/Debug/net48/EiasciiInstrument.exe"
fi

socat pty,raw,echo=0,link=$hostTty pty,raw,echo=0,link=$instTty </dev/null >/dev/null 2>"$log" &
socatPid=$!
for i in $(seq 50); do [ -e $hostTty ] && [ -e $instTty ] && break; sleep 0.1; done
LD_PRELOAD="$here/bin/modemlines.so" mono "$exe" $instTty "$@" </dev/null >>"$log" 2>&1 &
instPid=$!
printf '%s\n%s\n' "$instPid" "$socatPid" > "$pids"
for i in $(seq 300); do grep -q "EIASCII instrument on" "$log" 2>/dev/null && break; sleep 0.1; done
kill -0 "$instPid" 2>/dev/null || { echo "instrument failed, see $log" >&2; "$0" stop >/dev/null; exit 1; }
echo "instrument PID $instPid, socat PID $socatPid; host port $hostTty with LD_PRELOAD=$here/bin/modemlines.so; log $log"
