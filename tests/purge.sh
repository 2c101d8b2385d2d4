#!/usr/bin/env bash
# Builds the program and answers its prompt against the running broker, on queues of its own.
cd "$(dirname "$0")/.." && dotnet build -v q || exit 1
queues="purge-test-a purge-test-b"
for q in $queues; do
    rabbitmqadmin declare queue name=$q >/dev/null
    rabbitmqadmin purge queue name=$q >/dev/null
    for m in 1 2; do rabbitmqadmin publish routing_key=$q payload=m$m >/dev/null; done
done
rabbitmqctl -q add_vhost purge-test-vhost; rabbitmqctl -q set_permissions -p purge-test-vhost guest '.*' '.*' '.*'
rabbitmqadmin -V purge-test-vhost declare queue name=purge-test-other >/dev/null
messages() { rabbitmqctl -q list_queues name messages | awk '/^purge-test-/ { n += $2 } END { print n + 0 }'; }
run() { printf "$1" | dotnet bin/Debug/net10.0/PurgeAllQueues.dll; }
passed=0 failed=0
check() { if eval "$2"; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL: $1"; fi; }

run '\n' >/dev/null
check "an empty answer leaves every message" '[ "$(messages)" = 4 ]'
out=$(run 'y\n\n'); rc=$?
check "y with a queue in another vhost exits cleanly" '[ "$rc" = 0 ]'
check "y empties every queue" '[ "$(messages)" = 0 ]'
for q in $queues; do check "y prints $q" 'grep -qx "$q" <<< "$out"'; done
echo "$passed passed, $failed failed"
[ "$failed" = 0 ]
