#!/bin/bash
# The one start command: builds the console device, starts the file servers and runs the device pointed at this machine.
# usage: bash stubs/start.sh [--second] [device arguments...]   (--second: another device beside a running one)
set -e
cd "$(dirname "$0")/.."
second=
[ "$1" = --second ] && { second=2; shift; }
export XST_DB=${XST_DB:-$PWD/run/xst.db}
export XST_STORAGE=${XST_STORAGE:-$PWD/run/device$second}
export XST_FILES=${XST_FILES:-$PWD/run/files}
export XST_HTTP_SERVER=${XST_HTTP_SERVER:-127.0.0.1:${XST_HTTPS_PORT:-8443}}
export XST_TRUST_CERT=${XST_TRUST_CERT:-${TMPDIR:-/tmp}/xst-fileservers-${XST_HTTPS_PORT:-8443}/cert.pem}
export XST_FTP_SERVER=${XST_FTP_SERVER:-127.0.0.1:${XST_FTP_PORT:-2121}}
mkdir -p "$XST_STORAGE" "$XST_FILES" "$(dirname "$XST_DB")"
[ -f "$XST_DB" ] || python3 stubs/sample.py "$XST_DB" "$XST_FILES"
if [ -z "$second" ]; then
    dotnet build stubs/Device/Device.csproj -v q -nologo >&2
    bash stubs/fileservers.sh >&2
    trap 'bash stubs/fileservers.sh stop >&2' EXIT
fi
dotnet stubs/Device/bin/Debug/net10.0/Device.dll "$@"
