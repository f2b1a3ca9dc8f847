#!/usr/bin/env bash
# Starts the stand-in WooCommerce store (built beforehand) in the background on
# https://localhost:PORT, after making a localhost certificate once (in .cert/, kept out of git)
# and having Mono trust it. Waits until the store answers and writes its pid to .store/PORT.pid.
# Usage: serve.sh PORT KEY SECRET
set -eu
port=$1 key=$2 secret=$3
top=$(cd "$(dirname "$0")/../.." && pwd)
cert=$top/.cert
if [ ! -f "$cert/cert.pem" ]; then
  mkdir -p "$cert"
  openssl req -x509 -newkey rsa:2048 -nodes -keyout "$cert/key.pem" -out "$cert/cert.pem" -days 365 \
    -subj "/CN=localhost" -addext "subjectAltName=DNS:localhost" 2>/dev/null
fi
# The same certificate and key in one file, for a test's own https server.
[ -f "$cert/cert.pfx" ] || openssl pkcs12 -export -in "$cert/cert.pem" -inkey "$cert/key.pem" -out "$cert/cert.pfx" \
  -passout pass: -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1
# cert-sync makes this the only certificate the user trusts. Where another CN=localhost one was
# trusted (another checkout's), its first run also drops the new one from Mono's BTLS store, and a
# second run puts it back.
cert-sync --user "$cert/cert.pem" >/dev/null
cert-sync --user "$cert/cert.pem" >/dev/null
mkdir -p "$top/.store"
dotnet "$top/stubs/WooCommerce/bin/Debug/net10.0/WooCommerceStore.dll" --urls "https://localhost:$port" \
  --Kestrel:Certificates:Default:Path="$cert/cert.pem" --Kestrel:Certificates:Default:KeyPath="$cert/key.pem" \
  --Store:Key="$key" --Store:Secret="$secret" > "$top/.store/$port.log" 2>&1 &
echo $! > "$top/.store/$port.pid"
for _ in $(seq 100); do
  curl -sk -o /dev/null "https://localhost:$port/wc-api/v3/" && exit 0
  sleep 0.2
done
echo "The store did not start: see .store/$port.log" >&2
exit 1
