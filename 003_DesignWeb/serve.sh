#!/usr/bin/env bash
# Serves the design page (src/) on 127.0.0.1:<port>: nginx in front of fastcgi-mono-server4 on 127.0.0.1:<port+1>.
# Usage: serve.sh <port>   (build first: dotnet build 003_DesignWeb/003_DesignWeb.csproj)
set -euo pipefail
PORT=${1:?usage: serve.sh <port>}
FCGI_PORT=$((PORT + 1))
SITE="$(cd "$(dirname "$0")/src" && pwd)"
[ -f "$SITE/bin/DesignWeb.dll" ] || { echo "build first: $SITE/bin/DesignWeb.dll is missing" >&2; exit 1; }
RUN="$(mktemp -d /tmp/designweb.XXXXXX)"
chmod 755 "$RUN"
cat > "$RUN/nginx.conf" <<CONF
worker_processes 1;
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events { worker_connections 64; }
http {
  access_log $RUN/nginx-access.log;
  client_body_temp_path $RUN/body;
  fastcgi_temp_path $RUN/fastcgi;
  proxy_temp_path $RUN/proxy;
  uwsgi_temp_path $RUN/uwsgi;
  scgi_temp_path $RUN/scgi;
  server {
    listen 127.0.0.1:$PORT;
    root $SITE;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
    }
  }
}
CONF
MONO_IOMAP=all setsid fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:$FCGI_PORT </dev/null >"$RUN/fastcgi.log" 2>&1 &
FCGI=$!
setsid nginx -p "$RUN" -c "$RUN/nginx.conf" -g 'daemon off;' </dev/null >"$RUN/nginx.log" 2>&1 &
NGINX=$!
until (exec 3<>/dev/tcp/127.0.0.1/$FCGI_PORT) 2>/dev/null && (exec 3<>/dev/tcp/127.0.0.1/$PORT) 2>/dev/null; do
  kill -0 $FCGI 2>/dev/null && kill -0 $NGINX 2>/dev/null || { cat "$RUN"/*.log >&2; exit 1; }
  sleep 0.2
done
echo "http://127.0.0.1:$PORT/design.aspx"
echo "stop: kill $FCGI $NGINX; rm -rf $RUN"
