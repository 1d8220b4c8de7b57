#!/usr/bin/env bash
# Stops what start.sh started (the same PD_RUN).
cd "$(dirname "$0")"
RUN=${PD_RUN:-$PWD/run}
for f in "$RUN/nginx.pid" "$RUN/fastcgi.pid"; do
	[ -f "$f" ] && kill "$(cat "$f")" 2>/dev/null
	rm -f "$f"
done
exit 0
