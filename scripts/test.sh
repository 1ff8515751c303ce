#!/usr/bin/env bash
# Builds and runs every test against a Mongo stand-in of its own, stopped afterwards.
set -euo pipefail
root="$(cd "$(dirname "$0")/.." && pwd)"
port=${TEST_MONGO_PORT:-27118}

pid=$(bash "$root/stubs/mongo/start.sh" "$port")
trap '[ -n "$pid" ] && kill "$pid"' EXIT

export MongoDb__ConnectionString="mongodb://127.0.0.1:$port"
dotnet test "$root/tests/Authorization.Tests.csproj" "$@"
