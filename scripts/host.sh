#!/usr/bin/env bash
# Runs the example host with the given arguments. The Mongo stand-in is started in the background
# when none is listening, so successive calls share one database.
set -euo pipefail
root="$(cd "$(dirname "$0")/.." && pwd)"

bash "$root/stubs/mongo/start.sh" 27117 > /dev/null
dotnet msbuild "$root/examples/Host" -restore -nologo -v:q -clp:ErrorsOnly >&2
exec dotnet "$root/examples/Host/bin/Debug/net10.0/Host.dll" "$@"
