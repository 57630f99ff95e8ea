#!/usr/bin/env bash
# Starts GrassTrack as a user would, with its stand-ins from stubs/: a display (Xvfb) if none is
# set, the GrassMaster stand-in on /dev/ttyUSB7 through socat, the pty shim preloaded into mono,
# and the error report stand-in on 127.0.0.1, which the program's config file points at.
# Usage: bash start.sh [dump file for the meter, default stubs/data/pro.txt]
# Logs and the meter's flash go to .run/; the program's ApplicationData is .run/config.
set -eu
cd "$(dirname "$0")"
top=$PWD
dump=$(realpath "${1:-stubs/data/pro.txt}")
run=$top/.run
mkdir -p "$run"
dotnet build GrassTrack.slnx -nologo -v q > "$run/build.log" || { cat "$run/build.log"; exit 1; }
gcc -shared -fPIC -o "$run/ptyshim.so" stubs/ptyshim.c -ldl
export XDG_CONFIG_HOME=${XDG_CONFIG_HOME:-$run/config}
export MONO_IOMAP=all
report_port=${REPORT_PORT:-8765}

pids=()
trap 'kill "${pids[@]}" 2>/dev/null || true' EXIT
if [ -z "${DISPLAY:-}" ]; then
  export DISPLAY=:${DISPLAY_NUMBER:-77}
  Xvfb "$DISPLAY" -screen 0 1280x800x24 > "$run/xvfb.log" 2>&1 & pids+=($!)
  sleep 1
fi
socat pty,link=/dev/ttyUSB7,raw,echo=0 \
  EXEC:"mono $top/stubs/GrassMasterStub/bin/Debug/net48/GrassMasterStub.exe $dump $run/flash.bin" \
  2> "$run/meter.log" & pids+=($!)
echo "$!" > "$run/meter.pid"
mono stubs/ReportStub/bin/Debug/net48/ReportStub.exe "http://127.0.0.1:$report_port/" > "$run/report.log" 2>&1 & pids+=($!)

exe=src/bin/Debug/net48/GrassTrack.exe
cat > "$exe.config" <<CONFIG
<?xml version="1.0" encoding="utf-8"?>
<configuration>
  <configSections>
    <sectionGroup name="applicationSettings" type="System.Configuration.ApplicationSettingsGroup, System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089">
      <section name="GrassTrack.Properties.Settings" type="System.Configuration.ClientSettingsSection, System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" />
    </sectionGroup>
  </configSections>
  <applicationSettings>
    <GrassTrack.Properties.Settings>
      <setting name="ErrorReportUri" serializeAs="String"><value>http://127.0.0.1:$report_port/1/messages.json</value></setting>
      <setting name="ConnectionCheckUri" serializeAs="String"><value>http://127.0.0.1:$report_port/</value></setting>
    </GrassTrack.Properties.Settings>
  </applicationSettings>
</configuration>
CONFIG
sleep 1
LD_PRELOAD=$run/ptyshim.so mono "$exe"
