#!/usr/bin/env bash
# Starts the game-server stand-in and the host together; the host then reads commands from standard input.
# Usage: ./start.sh [host options], e.g. ./start.sh --data data2 (another data folder = another device).
set -e
cd "$(dirname "$0")"
PORT=${PORT:-8090}
dotnet build Project.slnx -v q -nologo >/dev/null
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll --port "$PORT" --pay-port 8058 > >(sed -u 's/^/[server] /' >&2) 2>&1 &
SERVER=$!
trap 'kill $SERVER 2>/dev/null' EXIT
for i in $(seq 50); do (echo >/dev/tcp/127.0.0.1/"$PORT") 2>/dev/null && break; sleep 0.1; done
dotnet host/bin/Debug/net10.0/Host.dll --server "http://127.0.0.1:$PORT/" "$@"
