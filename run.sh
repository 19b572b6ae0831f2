#!/usr/bin/env bash
# ./run.sh start : install what is missing, start PostgreSQL, build, serve the page on http://127.0.0.1:8080/
# ./run.sh test  : the same, then load tests/data.sql and run the tests in tests/
set -euo pipefail
cd "$(dirname "$0")"
ROOT=$(pwd)
URL=http://127.0.0.1:8080/PR/callforms.aspx
export DOTNET_CLI_TELEMETRY_OPTOUT=1 DOTNET_NOLOGO=1

install_packages() {
    local missing=()
    for package in mono-devel mono-fastcgi-server4 nginx-light libjs-jquery postgresql curl; do
        dpkg -s "$package" >/dev/null 2>&1 || missing+=("$package")
    done
    if [ ${#missing[@]} -gt 0 ]; then
        apt-get update
        DEBIAN_FRONTEND=noninteractive apt-get install -y "${missing[@]}"
    fi
}

start_database() {
    pg_ctlcluster 15 main status >/dev/null 2>&1 || pg_ctlcluster 15 main start
    local psql_admin=(runuser -u postgres -- psql -v ON_ERROR_STOP=1 -tAq)
    [ "$("${psql_admin[@]}" -c "SELECT 1 FROM pg_roles WHERE rolname = 'cas'")" = 1 ] ||
        "${psql_admin[@]}" -c "CREATE ROLE cas LOGIN PASSWORD 'cas'"
    [ "$("${psql_admin[@]}" -c "SELECT 1 FROM pg_database WHERE datname = 'cas'")" = 1 ] ||
        "${psql_admin[@]}" -c "CREATE DATABASE cas OWNER cas"
    run_sql db/schema.sql
}

run_sql() {
    PGPASSWORD=cas PGOPTIONS='-c client_min_messages=warning' psql -h 127.0.0.1 -U cas -d cas -v ON_ERROR_STOP=1 -q -f "$1"
}

stop_pid() {
    if [ -f "$1" ]; then
        kill "$(cat "$1")" 2>/dev/null || true
        rm -f "$1"
    fi
}

start_site() {
    mkdir -p .run
    stop_pid .run/nginx.pid
    stop_pid .run/fastcgi.pid
    sleep 1
    MONO_IOMAP=all LC_ALL=C.UTF-8 setsid fastcgi-mono-server4 "/applications=/:$ROOT/src" /socket=tcp:127.0.0.1:9000 \
        >.run/fastcgi.log 2>&1 </dev/null &
    echo $! >.run/fastcgi.pid
    nginx -p "$ROOT/" -c conf/nginx.conf -e .run/nginx-error.log
    for _ in $(seq 1 120); do
        if curl -fs -o /dev/null "$URL"; then
            echo "The page answers on $URL"
            return 0
        fi
        sleep 1
    done
    echo "The page did not answer on $URL; see .run/fastcgi.log" >&2
    return 1
}

start() {
    install_packages
    start_database
    dotnet build src/CallForms.csproj -nologo -v q
    start_site
}

case "${1:-}" in
    start)
        start
        ;;
    test)
        start
        run_sql tests/data.sql
        dotnet test tests -nologo
        ;;
    *)
        echo "usage: $0 start|test" >&2
        exit 2
        ;;
esac
