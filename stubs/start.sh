#!/usr/bin/env bash
# Starts the stand-in vehicle API (http://127.0.0.1:5100) and the stand-in host; then open
# http://127.0.0.1:5000. Ctrl+C stops both.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build stubs/TelteZoHost/TelteZoHost.csproj
dotnet build stubs/VehicleApi/VehicleApi.csproj
dotnet run --no-build --project stubs/VehicleApi &
api=$!
trap 'kill $api' EXIT
dotnet run --no-build --project stubs/TelteZoHost
