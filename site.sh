#!/bin/bash
# Starts or stops the web site: Mono's ASP.NET FastCGI server behind nginx, both on 127.0.0.1.
#   bash site.sh start [PORT]   serves VelleRix.CD.Web/src on http://127.0.0.1:PORT/ (default 8080)
#   bash site.sh stop [PORT]
# SITE_ROOT, when set, is served instead (the tests serve the ID-centre stand-in so).
# The FastCGI server listens on PORT+1. Run files and logs go to ${TMPDIR:-/tmp}/program-site-PORT.
cd "$(dirname "$0")"
port=${2:-8080}
root=${SITE_ROOT:-$(pwd)/VelleRix.CD.Web/src}
run=${TMPDIR:-/tmp}/program-site-$port
stop() {
  for f in "$run/nginx.pid" "$run/fastcgi.pid"; do
    [ -f "$f" ] || continue
    pid=$(cat "$f")
    kill "$pid" 2>/dev/null
    # Wait until it has gone, so that a new start finds the ports free.
    for i in $(seq 1 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.1; done
    rm -f "$f"
  done
}
case "$1" in
start)
  stop
  mkdir -p "$run"
  cat > "$run/nginx.conf" <<CONF
worker_processes 1;
pid $run/nginx.pid;
error_log $run/nginx-error.log;
events { worker_connections 64; }
http {
  access_log off;
  client_body_temp_path $run/body;
  fastcgi_temp_path $run/fastcgi;
  proxy_temp_path $run/proxy;
  uwsgi_temp_path $run/uwsgi;
  scgi_temp_path $run/scgi;
  client_max_body_size 100m;
  server {
    listen 127.0.0.1:$port;
    root $root;
    location / {
      fastcgi_pass 127.0.0.1:$((port + 1));
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
  }
}
CONF
  MONO_IOMAP=all nohup fastcgi-mono-server4 /applications=/:"$root" /socket=tcp:127.0.0.1:$((port + 1)) \
    > "$run/fastcgi.log" 2>&1 &
  echo $! > "$run/fastcgi.pid"
  nginx -c "$run/nginx.conf" || exit 1
  # The first request compiles the site; wait until it answers.
  for i in $(seq 1 60); do
    code=$(curl -s -o /dev/null -w '%{http_code}' "http://127.0.0.1:$port/")
    [ "$code" != 000 ] && [ "$code" != 502 ] && break
    sleep 1
  done
  echo "The site is at http://127.0.0.1:$port/"
  ;;
stop)
  stop
  echo "Stopped the site on port $port."
  ;;
*)
  echo "usage: bash site.sh start|stop [PORT]"
  exit 1
  ;;
esac
