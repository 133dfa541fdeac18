#!/bin/bash
# Builds and starts the program with what it needs from stubs/: the stand-in servers run beside it and stop when
# it ends; without a display the program runs under Xvfb.
set -e
cd "$(dirname "$0")"
bash stubs/setup-https.sh
dotnet build -nologo -v q IssoDataGenerate.slnx
export MONO_IOMAP=all
(cd stubs/StubServer/bin/Debug/net48 && exec mono StubServer.exe) &
SERVER=$!
trap 'kill $SERVER' EXIT
sleep 3
cd IssoDataGenerate/bin/Debug/net48
if [ -n "$DISPLAY" ]; then mono IssoDataGenerate.exe "$@"; else xvfb-run -a -s "-noreset -screen 0 1280x1024x24" mono IssoDataGenerate.exe "$@"; fi
