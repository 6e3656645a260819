#!/usr/bin/env bash
# Builds the game, the stand-ins and the tests, then runs the tests under mono in a virtual display.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build stubs/KillerdataApi/KillerdataApi.csproj
dotnet build tests/K2K_PrinoRo.Tests.csproj
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
cd tests/bin/Debug/net48
status=0
timeout 1200 xvfb-run -a mono "$runner" K2K_PrinoRo.Tests.dll -noshadow | tee /tmp/k2k-tests.log || status=$?
total=$(sed -n 's/.*Total: \([0-9]*\).*/\1/p' /tmp/k2k-tests.log)
failed=$(sed -n 's/.*Failed: \([0-9]*\).*/\1/p' /tmp/k2k-tests.log)
errors=$(sed -n 's/.*Errors: \([0-9]*\).*/\1/p' /tmp/k2k-tests.log)
echo "$((total - failed)) passed, $((failed + errors)) failed"
exit $status
