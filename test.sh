#!/usr/bin/env bash
# Builds the stand-in projects (the game itself does not compile yet).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build stubs/Xna/Xna.csproj
dotnet build stubs/FlatRedBall/FlatRedBall.csproj
