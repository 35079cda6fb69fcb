#!/usr/bin/env bash
# Installs what is missing, builds, then runs the tests ("./run.sh test") or the program
# ("./run.sh start"), under xvfb-run when no display is set.
set -e
cd "$(dirname "$0")"
packages="mono-runtime libmono-system-windows-forms4.0-cil libmono-system-xml-linq4.0-cil mono-devel libgdiplus xvfb"
missing=$(for p in $packages; do dpkg -s "$p" >/dev/null 2>&1 || echo "$p"; done)
if [ -n "$missing" ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
fi
display=""
[ -n "$DISPLAY" ] || display="xvfb-run -a"
if [ "$1" = start ]; then
  dotnet build -nologo -v q -c Release TouchEventServer.csproj
  exec $display mono bin/Release/net48/TouchEventServer.exe
fi
dotnet build -nologo -v q -c Release tests/TouchEventServer.Tests.csproj
runner=$(ls -d "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48)/xunit.console.exe
$display mono "$runner" tests/bin/Release/net48/TouchEventServer.Tests.dll -parallel none
