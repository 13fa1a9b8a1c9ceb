#!/usr/bin/env bash
# Builds, makes the database and serves the API on 127.0.0.1:${PORT:-8080} until stopped.
set -e
cd "$(dirname "$0")"
port=${PORT:-8080}
dotnet build -v q src/TelviLor
dotnet build -v q src/JSONPTest
sqlite3 src/JSONPTest/App_Data/County.db < src/JSONPTest/App_Data/County.sql
mkdir -p obj
sed "s/BACKEND/$((port + 1))/; s/PORT/$port/" nginx.conf > obj/nginx.conf
trap 'kill $(jobs -p) 2>/dev/null' EXIT
trap exit INT TERM
fastcgi-mono-server4 /applications=/:src/JSONPTest /socket=tcp:127.0.0.1:$((port + 1)) &
nginx -p "$PWD/obj/" -c nginx.conf &
wait -n
