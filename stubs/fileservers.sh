#!/bin/bash
# Stands in for the school's file servers: FTP (python3-pyftpdlib) and HTTPS (nginx, certificate made for the run), one root folder.
# usage: bash stubs/fileservers.sh [start] [ftp-user] [ftp-password] | bash stubs/fileservers.sh stop
# settings: XST_FILES (root, default ./run/files), XST_FTP_PORT (2121), XST_HTTPS_PORT (8443), XST_FTP_USER/XST_FTP_PASS (xst/xst)
set -e
cmd=start
[ "$1" = start ] || [ "$1" = stop ] && { cmd=$1; shift; }
ftp_port=${XST_FTP_PORT:-2121}
https_port=${XST_HTTPS_PORT:-8443}
state=${TMPDIR:-/tmp}/xst-fileservers-$https_port

stop() {
    for name in nginx ftp; do
        if [ -f "$state/$name.pid" ]; then
            pid=$(cat "$state/$name.pid")
            kill "$pid" 2>/dev/null && echo "stopped $name (pid $pid)" || true
            for i in $(seq 20); do [ -d /proc/$pid ] && ! grep -q '^State:.*Z' /proc/$pid/status 2>/dev/null && sleep 0.1 || break; done
            rm -f "$state/$name.pid"
        fi
    done
}

if [ $cmd = stop ]; then
    stop
    exit 0
fi

user=${1:-${XST_FTP_USER:-xst}}
pass=${2:-${XST_FTP_PASS:-xst}}
mkdir -p "${XST_FILES:-./run/files}"
root=$(cd "${XST_FILES:-./run/files}" && pwd)
stop >/dev/null
mkdir -p "$state/tmp"

openssl req -x509 -newkey rsa:2048 -nodes -days 2 -subj /CN=127.0.0.1 \
    -addext subjectAltName=IP:127.0.0.1,DNS:localhost \
    -keyout "$state/key.pem" -out "$state/cert.pem" 2>/dev/null

# The app reads pictures from /seltefen/SELTEFEN_XST/<name> and uploads them by FTP to /<name>: both are the root.
cat > "$state/nginx.conf" <<EOF
daemon off;
master_process off;
pid $state/nginx.own.pid;
error_log $state/error.log;
events { worker_connections 64; }
http {
    access_log $state/access.log;
    client_body_temp_path $state/tmp/body;
    proxy_temp_path $state/tmp/proxy;
    fastcgi_temp_path $state/tmp/fastcgi;
    uwsgi_temp_path $state/tmp/uwsgi;
    scgi_temp_path $state/tmp/scgi;
    types { text/xml xml; image/jpeg jpg jpeg; image/png png; application/vnd.android.package-archive apk; }
    default_type application/octet-stream;
    server {
        listen $https_port ssl;
        ssl_certificate $state/cert.pem;
        ssl_certificate_key $state/key.pem;
        location /seltefen/SELTEFEN_XST/ { alias $root/; }
        location / { root $root; }
    }
}
EOF
nginx -p "$state" -c "$state/nginx.conf" -e "$state/error.log" >"$state/nginx.log" 2>&1 &
echo $! > "$state/nginx.pid"

/usr/bin/python3 - "$root" "$ftp_port" "$user" "$pass" >"$state/ftp.log" 2>&1 <<'EOF' &
import sys
from pyftpdlib.authorizers import DummyAuthorizer
from pyftpdlib.handlers import FTPHandler
from pyftpdlib.servers import FTPServer
root, port, user, password = sys.argv[1], int(sys.argv[2]), sys.argv[3], sys.argv[4]
auth = DummyAuthorizer()
auth.add_user(user, password, root, perm="elradfmwMT")
FTPHandler.authorizer = auth
FTPServer(("127.0.0.1", port), FTPHandler).serve_forever()
EOF
echo $! > "$state/ftp.pid"

for i in $(seq 50); do
    (exec 3<>/dev/tcp/127.0.0.1/$ftp_port && exec 4<>/dev/tcp/127.0.0.1/$https_port) 2>/dev/null && break
    sleep 0.1
done
echo "ftp   ftp://$user@127.0.0.1:$ftp_port/ (pid $(cat "$state/ftp.pid"), password $pass)"
echo "https https://127.0.0.1:$https_port/ (nginx pid $(cat "$state/nginx.pid"), self-signed certificate $state/cert.pem)"
echo "root  $root"
