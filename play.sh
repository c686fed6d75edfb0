#!/usr/bin/env bash
# Starts the game server stand-in on a free loopback port (data: $GAME_SERVER_DATA, default
# $TMPDIR/game-server.json), then the Player with http_proxy pointing the game's server host at it.
# Player commands come on stdin. The server stops when the Player ends.
cd "$(dirname "$0")" || exit 1
log=$(mktemp)
dotnet run --project stubs/GameServer >"$log" 2>&1 &
server=$!
trap 'kill $server 2>/dev/null; wait $server 2>/dev/null; rm -f "$log"' EXIT
until url=$(sed -n 's/^GameServer listening on //p' "$log"); [ -n "$url" ]; do
	kill -0 $server 2>/dev/null || { cat "$log" >&2; exit 1; }
	sleep 0.2
done
export http_proxy=$url no_proxy= NO_PROXY=
dotnet run --project Player
