#!/usr/bin/env bash
# Starts the server stand-in and the Player (standard input: the typed lines).
set -e
cd "$(dirname "$0")"
dotnet build Game.sln -v q -nologo >&2
port=${STANDIN_PORT:-8095}
dotnet stubs/Server/bin/Debug/net10.0/StandinServer.dll "$port" > server.log 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
sleep 1
STANDIN_SERVER=http://127.0.0.1:$port dotnet stubs/Player/bin/Debug/net10.0/Player.dll
