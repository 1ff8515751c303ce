#!/usr/bin/env bash
# Starts the Mongo stand-in in the background on 127.0.0.1:PORT unless something listens there
# already, installing it first when needed. Prints the started process id (nothing when one was
# running already).
set -euo pipefail
port=${1:?port}
here="$(cd "$(dirname "$0")" && pwd)"

listening() { (echo > "/dev/tcp/127.0.0.1/$port") 2>/dev/null; }

listening && exit 0
if [ ! -d "$here/node_modules" ] || [ ! -d "$here/smartmongo/package" ]; then
  (cd "$here" && npm ci --no-audit --no-fund >&2)
fi
MONGO_PORT=$port nohup node "$here/server.mjs" > "$here/mongo-$port.log" 2>&1 &
pid=$!
for _ in $(seq 100); do
  listening && { echo "$pid"; exit 0; }
  sleep 0.1
done
echo "mongo stand-in did not start, see $here/mongo-$port.log" >&2
exit 1
