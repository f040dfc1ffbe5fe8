#!/usr/bin/env bash
# Starts the order book on this machine: PostgreSQL, the database from db/ (when missing), the build,
# the BSE StAR MF stand-in, fastcgi-mono-server4 behind nginx on 127.0.0.1:$PORT; prints the page's address.
# "./start.sh stop" stops what an earlier start left running.
set -euo pipefail
cd "$(dirname "$0")"
ROOT=$PWD RUN=$PWD/run
PORT=${PORT:-8090} FCGI_PORT=${FCGI_PORT:-9090}
BSE_PORT=$(sed -n 's|.*MF_BSE_STARMF_URL" value="http://127.0.0.1:\([0-9]*\)/.*|\1|p' src/web.config)
mkdir -p "$RUN"

for pidfile in "$RUN"/*.pid; do
    [ -f "$pidfile" ] && kill "$(cat "$pidfile")" 2>/dev/null || true
    rm -f "$pidfile"
done
[ "${1:-}" = stop ] && exit 0

pg_ctlcluster 15 main start > /dev/null 2>&1 || true
psql_su() { su postgres -c "psql -qtAc \"$1\""; }
[ "$(psql_su "SELECT 1 FROM pg_roles WHERE rolname = 'orderbook'")" = 1 ] || psql_su "CREATE ROLE orderbook LOGIN PASSWORD 'orderbook'"
if [ "$(psql_su "SELECT 1 FROM pg_database WHERE datname = 'orderbook'")" != 1 ]; then
    psql_su "CREATE DATABASE orderbook OWNER orderbook"
    for f in db/schema.sql db/data.sql; do
        PGPASSWORD=orderbook psql -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -U orderbook -d orderbook -f "$f"
    done
fi

dotnet build stubs/Stubs.csproj -nologo -v q

python3 stubs/bse_starmf.py "$BSE_PORT" > "$RUN/bse.log" 2>&1 &
echo $! > "$RUN/bse.pid"
fastcgi-mono-server4 /applications=/:"$ROOT/src/" /socket=tcp:127.0.0.1:"$FCGI_PORT" > "$RUN/fastcgi.log" 2>&1 &
echo $! > "$RUN/fastcgi.pid"
cat > "$RUN/nginx.conf" <<CONF
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events {}
http {
    access_log off;
    server {
        listen 127.0.0.1:$PORT;
        root $ROOT/src;
        location / {
            fastcgi_pass 127.0.0.1:$FCGI_PORT;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
CONF
nginx -p "$RUN" -c "$RUN/nginx.conf"

for _ in $(seq 60); do
    [ "$(curl -s -o /dev/null -w '%{http_code}' "http://127.0.0.1:$PORT/SignIn.axd?user=")" = 403 ] && break
    sleep 1
done
echo "Order book: http://127.0.0.1:$PORT/MF/frmOrderBook.aspx (sign in first: http://127.0.0.1:$PORT/SignIn.axd?user=C1001)"
