#!/usr/bin/env bash
# 替身：启动后台的替身——MariaDB（Oracle 模式，端口 3316）和替身服务端（127.0.0.1:8011）。可重复运行。
set -e
cd "$(dirname "$0")/.."
DIR="${TMPDIR:-/tmp}/linesetting-mariadb"
SOCK="$DIR/mysqld.sock"
PORT=3316
URL=http://127.0.0.1:8011
mkdir -p "$DIR"

db_up() { (exec 3<>/dev/tcp/127.0.0.1/$PORT) 2>/dev/null; }
server_up() { curl -sf -X POST "$URL/data/config/tracking/network" >/dev/null 2>&1; }

if ! db_up; then
  if [ ! -d "$DIR/data/mysql" ]; then
    mysql_install_db --no-defaults --user=root --datadir="$DIR/data" --lower-case-table-names=1 >"$DIR/install.log" 2>&1 \
      || { cat "$DIR/install.log"; exit 1; }
  fi
  nohup mysqld --no-defaults --user=root --sql-mode=ORACLE --datadir="$DIR/data" --port=$PORT \
    --bind-address=127.0.0.1 --socket="$SOCK" --pid-file="$DIR/mysqld.pid" --log-error="$DIR/mysqld.log" \
    --skip-name-resolve --lower-case-table-names=1 --character-set-server=utf8mb4 --collation-server=utf8mb4_general_ci \
    >/dev/null 2>&1 &
  for i in $(seq 60); do db_up && break; sleep 1; done
  db_up || { cat "$DIR/mysqld.log"; exit 1; }
fi

SQL="mysql --no-defaults --socket=$SOCK -uroot --default-character-set=utf8mb4"
$SQL -e "DROP DATABASE IF EXISTS linesetting; CREATE DATABASE linesetting CHARACTER SET utf8mb4;"
$SQL linesetting < stubs/Server/schema.sql

if ! server_up; then
  dotnet build stubs/Server -c Release -nologo -v q >"$DIR/build.log" 2>&1 || { cat "$DIR/build.log"; exit 1; }
  nohup dotnet stubs/Server/bin/Release/net10.0/Server.dll >"$DIR/server.log" 2>&1 &
  for i in $(seq 60); do server_up && break; sleep 1; done
  server_up || { cat "$DIR/server.log"; exit 1; }
fi
echo "MariaDB 127.0.0.1:$PORT, server $URL"
