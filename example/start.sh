#!/usr/bin/env bash
# Starts the example host showing the Status page (under Xvfb when there is no display).
#   bash example/start.sh [dataFolder]
# The data folder defaults to the Data folder beside the built host, a copy of src/Data.
set -u
root=$(cd "$(dirname "$0")/.." && pwd)
if [ -z "${DISPLAY:-}" ]; then
    exec xvfb-run -a -s "-screen 0 1600x1000x24" bash "$0" "$@"
fi
cd "$root"
dotnet build EventsManagerStatus.sln -nologo -v q >/dev/null || { echo "build failed"; exit 1; }
bin="$root/example/bin/Debug/net48"
data=$(cd "${1:-${STATUS_DATA_FOLDER:-$bin/Data}}" && pwd)
export MONO_IOMAP=all STATUS_DATA_FOLDER="$data"
# The monitoring service stand-in runs beside the window, sending the sample records, and stops with it.
mono "$root/stubs/Servers/bin/Debug/net48/Servers.exe" monitor "$data" "$data/monitor_input.xml" &
monitor=$!
# So does the SQL Server stand-in, on database.sqlite of the data folder (made from database_schema.sql at its first start).
sqlout=$(mktemp)
mono "$root/stubs/Servers/bin/Debug/net48/Servers.exe" sql "$data" >"$sqlout" &
sql=$!
trap 'kill $monitor $sql 2>/dev/null; rm -f "$sqlout"' EXIT
for i in $(seq 50); do [ "$(cat "$data/services/EventsManagerMonitor.pid" 2>/dev/null)" = "$monitor" ] && break; sleep 0.1; done
for i in $(seq 50); do grep -q ready "$sqlout" && break; sleep 0.1; done
# The WHOIS stand-in answers the Network chart's IP lookup on port 43 (root only) and stops with the
# window; /etc/hosts gets the lines of whois.hosts that it lacks (registry names to this machine).
grep -v '^#' "$data/whois.hosts" | while read -r line; do grep -qxF "$line" /etc/hosts || echo "$line" >> /etc/hosts; done
mono "$root/stubs/Servers/bin/Debug/net48/Servers.exe" whois "$data" &
whois=$!
trap 'kill $monitor $sql $whois 2>/dev/null; rm -f "$sqlout"' EXIT
mono "$bin/EventsManagerStatus.Example.exe" "$data"
