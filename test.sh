#!/usr/bin/env bash
# Builds, starts the panel on its own ports with test credentials and tests/services.xml, runs the
# tests over HTTP, and stops what it started.
set -e
cd "$(dirname "$0")"
export PD_RUN=$PWD/run-test PD_PORT=${PD_TEST_PORT:-8081} PD_FCGI_PORT=${PD_TEST_FCGI_PORT:-9001}
export PD_SERVICES_FILE=$PWD/tests/services.xml PD_EMAIL=admin@example.com PD_PASSWORD=adminpass
trap ./stop.sh EXIT
./start.sh "$PD_EMAIL" "$PD_PASSWORD"
dotnet test tests/pd.net.Tests.csproj
