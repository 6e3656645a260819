#!/usr/bin/env bash
# Builds the game, the stand-ins and the tests, then runs the tests under mono in a virtual display.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build src/K2K_PrinoRo.csproj
dotnet build stubs/KillerdataApi/KillerdataApi.csproj
