#!/usr/bin/env bash
# Builds libSQLite.Interop.so into bin ($1) and a dllmap sending each hashed entry point of System.Data.SQLite to its
# function: an "_interop" one of interop.c, any other of libsqlite3.
set -e
so=$PWD/$1/libSQLite.Interop.so
gcc -shared -fPIC -o $so "$(dirname "$0")/interop.c" -lsqlite3
{ echo "<configuration><dllmap dll=\"SQLite.Interop.dll\" target=\"$so\">"
  ikdasm $1/System.Data.SQLite.dll | tr -s ' \n' ' ' | sed 's/\.method/\n/g' \
    | sed -nE 's/.*"SQLite.Interop.dll" as "(SI[0-9a-f]+)"[^(]* ([a-z0-9_]+)\(.*/\1 \2/p' \
    | sed -E 's/(config|db_filename)_[a-z_]+$/\1/; s/_uint/_int/' \
    | while read name target; do echo "<dllentry dll=\"$so\" name=\"$name\" target=\"$target\"/>"; done
  echo "</dllmap></configuration>"; } > $1/System.Data.SQLite.dll.config
