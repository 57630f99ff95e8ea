#!/usr/bin/env bash
# Builds GrassTrack, its stand-ins and its tests, then runs the tests under Xvfb with the pty shim
# preloaded (the tests start the meter stand-in on /dev/ttyUSB8 themselves).
set -eu
cd "$(dirname "$0")"
run=$PWD/.run
mkdir -p "$run"
dotnet build GrassTrack.slnx -nologo -v q
gcc -shared -fPIC -o "$run/ptyshim.so" stubs/ptyshim.c -ldl
rm -rf "$run/test-home"
export XDG_CONFIG_HOME=$run/test-home/config XDG_DATA_HOME=$run/test-home/data MONO_IOMAP=all
xvfb-run -a -s "-screen 0 1280x800x24" env LD_PRELOAD="$run/ptyshim.so" \
  mono ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe \
  tests/GrassTrack.Tests/bin/Debug/net48/GrassTrack.Tests.dll -noshadow -noappdomain "$@"
