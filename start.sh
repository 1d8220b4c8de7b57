#!/usr/bin/env bash
# Builds the panel, installs it into the run folder with EMAIL and PASSWORD as its first user and
# serves it on http://127.0.0.1:$PD_PORT/ (default 8080) with nginx in front of
# fastcgi-mono-server4. The services come from $PD_SERVICES_FILE (default stubs/services.xml).
# Usage: ./start.sh EMAIL PASSWORD [ADMINUSER [ADMINPASS]]   (./stop.sh stops it)
set -e
cd "$(dirname "$0")"
[ $# -ge 2 ] || { echo "usage: $0 EMAIL PASSWORD [ADMINUSER [ADMINPASS]]" >&2; exit 2; }
RUN=${PD_RUN:-$PWD/run}
PORT=${PD_PORT:-8080}
FCGI=${PD_FCGI_PORT:-9000}
export PD_SERVICES_FILE=$(realpath "${PD_SERVICES_FILE:-stubs/services.xml}")
./stop.sh
dotnet build src/pd.net.csproj -nologo -v q
dotnet build stubs/installutil/installutil.csproj -nologo -v q -o stubs/installutil/bin
rm -rf "$RUN"
mkdir -p "$RUN/tmp"
cp -r src/. "$RUN"
rm -rf "$RUN/obj"
find "$RUN" -name '*.cs' -o -name '*.csproj' | xargs rm -f
# The Windows identity (ADMINUSER, ADMINPASS) goes into web.config; Mono ignores it.
mono stubs/installutil/bin/installutil.exe "$RUN/bin/pd.net.dll" "AUTHUSER=$1" "AUTHPASS=$2" "ADMINUSER=${3:-$(id -un)}" "ADMINPASS=${4:-}"
setsid fastcgi-mono-server4 /applications=/:"$RUN" /socket=tcp:127.0.0.1:$FCGI > "$RUN/fastcgi.log" 2>&1 < /dev/null &
echo $! > "$RUN/fastcgi.pid"
sed -e "s/@PORT@/$PORT/" -e "s/@FCGI@/$FCGI/" -e "s/@USER@/$(id -un)/" nginx.conf > "$RUN/nginx.conf"
nginx -p "$RUN" -c "$RUN/nginx.conf" -e "$RUN/nginx-error.log"
for i in $(seq 60); do
	curl -sf -o /dev/null "http://127.0.0.1:$PORT/Logon.aspx" && break
	sleep 2
done
echo "The panel is at http://127.0.0.1:$PORT/"
