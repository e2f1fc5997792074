#!/usr/bin/env bash
# Starts the game server stand-in on this machine, then the example host against it.
set -euo pipefail
cd "$(dirname "$0")/.."
PORT="${PORT:-5077}"
export GAME_SERVER_URL="${GAME_SERVER_URL:-http://127.0.0.1:$PORT/}"
export UNITY_PERSISTENT_DATA_PATH="${UNITY_PERSISTENT_DATA_PATH:-$PWD/.save}"
export GAME_SERVER_ACCOUNTS="${GAME_SERVER_ACCOUNTS:-$UNITY_PERSISTENT_DATA_PATH/server-accounts.json}"
mkdir -p "$UNITY_PERSISTENT_DATA_PATH"
dotnet build Game.sln -v q -nologo
dotnet run --project stubs/GameServer --no-build -- --urls "http://127.0.0.1:$PORT" &
SERVER=$!
trap 'kill $SERVER' EXIT
until curl -s -o /dev/null "${GAME_SERVER_URL}Files/Levels.json"; do sleep 0.5; done
dotnet run --project example --no-build -- "$@"
