#!/usr/bin/env bash
# Serves the TaskWorkflow site (src/) on 127.0.0.1:<port> with nginx in front of fastcgi-mono-server4 on <port2>.
# Usage: serve.sh <port> [<port2>]   (build first: dotnet build 009_AsposeWorkflowDemosTaskWorkflow/009_AsposeWorkflowDemosTaskWorkflow.csproj)
set -euo pipefail
PORT=${1:?usage: serve.sh <port> [<fastcgi port>]}
PORT2=${2:-$((PORT + 1))}
SITE="$(cd "$(dirname "$0")/src" && pwd)"
[ -f "$SITE/bin/TaskWorkflow.dll" ] || { echo "build first: $SITE/bin/TaskWorkflow.dll is missing" >&2; exit 1; }
RUN="$(mktemp -d /tmp/taskworkflow.XXXXXX)"
mkdir -p "$RUN/logs"
cat > "$RUN/nginx.conf" <<CONF
worker_processes 1;
pid $RUN/nginx.pid;
error_log $RUN/logs/error.log;
events { worker_connections 64; }
http {
  access_log $RUN/logs/access.log;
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
      fastcgi_pass 127.0.0.1:$PORT2;
    }
  }
}
CONF
MONO_IOMAP=all setsid fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:$PORT2 \
  </dev/null >"$RUN/logs/fastcgi.log" 2>&1 &
FCGI=$!
setsid nginx -p "$RUN" -c "$RUN/nginx.conf" -g 'daemon off;' </dev/null >"$RUN/logs/nginx.log" 2>&1 &
NGINX=$!
for i in $(seq 1 100); do
  (exec 3<>/dev/tcp/127.0.0.1/$PORT2) 2>/dev/null && (exec 3<>/dev/tcp/127.0.0.1/$PORT) 2>/dev/null && break
  kill -0 $FCGI 2>/dev/null && kill -0 $NGINX 2>/dev/null || { cat "$RUN"/logs/*.log >&2; exit 1; }
  sleep 0.2
done
echo "http://127.0.0.1:$PORT/Main.aspx"
echo "stop: kill $FCGI $NGINX; rm -rf $RUN"
