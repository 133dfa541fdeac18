#!/bin/bash
# Stand-in setup for the web services: maps their names to this machine in /etc/hosts and has mono serve
# (HttpListener on port 443) and trust a self-signed certificate for them. Done once; needs root.
set -e
NAMES="portal.example integration.example registry.example refservice.example"
grep -q "portal.example" /etc/hosts || echo "127.0.0.1 $NAMES" >> /etc/hosts
DIR=~/.config/.mono/httplistener
if [ ! -f $DIR/443.pvk ]; then
  mkdir -p $DIR
  TMP=$(mktemp -d)
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=portal.example" \
    -addext "subjectAltName=$(echo DNS:$NAMES | sed 's/ /,DNS:/g')" -keyout $TMP/key.pem -out $TMP/cert.pem 2>/dev/null
  openssl x509 -in $TMP/cert.pem -outform DER -out $DIR/443.cer
  openssl rsa -in $TMP/key.pem -outform PVK -pvk-none -out $DIR/443.pvk 2>/dev/null
  cert-sync --quiet --user $TMP/cert.pem
  rm -rf $TMP
fi
