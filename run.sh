#!/usr/bin/env bash
# ./run.sh serves Bon Voyage at http://127.0.0.1:8080/; ./run.sh test runs the tests against it on a fresh database.
set -e
cd "$(dirname "$0")"
which mcs fastcgi-mono-server4 nginx sqlite3 gcc >/dev/null && [ -f /usr/include/sqlite3.h ] || { apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y mono-devel libmono-microsoft-web-infrastructure1.0-cil mono-fastcgi-server4 nginx-light sqlite3 libsqlite3-dev gcc; }
db=src/Bon_Voyage/App_Data/Database1.db
[ "$1" != test ] || rm -f $db
dotnet build src/Bon_Voyage -nologo -v q
stubs/SQLite.Interop/build.sh src/Bon_Voyage/bin
[ -f $db ] || sqlite3 $db < src/Bon_Voyage/App_Data/schema.sql
export MAIL_LOG=/tmp/bonvoyage-mail.log
python3 -u -m smtpd -n -c DebuggingServer 127.0.0.1:2525 > $MAIL_LOG 2>&1 & pids=$!
fastcgi-mono-server4 /applications=/:$PWD/src/Bon_Voyage/ /socket=tcp:127.0.0.1:9000 & pids="$pids $!"
nginx -p "$PWD" -c nginx.conf -e stderr & pids="$pids $!"
trap 'kill $pids' EXIT
for i in $(seq 120); do curl -sf -o /dev/null http://127.0.0.1:8080/ && break; sleep 1; done
echo "Bon Voyage is at http://127.0.0.1:8080/"
if [ "$1" = test ]; then dotnet test tests; else wait; fi
