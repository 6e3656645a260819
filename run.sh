#!/usr/bin/env bash
# Builds and starts the game from its output folder, with the Killerdata API stand-in beside it.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build src/K2K_PrinoRo.csproj
dotnet build stubs/KillerdataApi/KillerdataApi.csproj
mono stubs/KillerdataApi/bin/Debug/net48/KillerdataApi.exe &
api=$!
trap 'kill $api' EXIT
cd src/bin/Debug/net48
if [ -n "${DISPLAY:-}" ]; then mono K2K_PrinoRo.exe; else xvfb-run -a -s "-screen 0 1280x720x24" mono K2K_PrinoRo.exe; fi
