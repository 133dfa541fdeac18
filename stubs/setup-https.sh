#!/bin/bash
# Stand-in setup for the web services: maps their names to this machine in /etc/hosts and has mono serve
# (HttpListener on port 443) and trust a self-signed certificate for them. Done once; needs root.
set -e
NAMES="portal.example integration.example registry.example refservice.example"
grep -q "portal.example" /etc/hosts || echo "127.0.0.1 $NAMES" >> /etc/hosts
DIR=~/.config/.mono/httplistener
# mono's TLS refuses a key one of whose private numbers begins with a zero byte: D must be as long as the modulus,
# the primes, their exponents and the coefficient half as long.
key_ok() {
  openssl rsa -inform PVK -in $DIR/443.pvk -noout -text 2>/dev/null | awk '
    /^[A-Za-z]/ { field = $1; sub(":", "", field); next }
    { gsub(/[ \t:]/, ""); hex[field] = hex[field] $0 }
    END {
      for (f in hex) { sub(/^00/, "", hex[f]); bytes[f] = length(hex[f]) / 2 }
      ok = bytes["modulus"] > 0 && bytes["privateExponent"] == bytes["modulus"]
      split("prime1 prime2 exponent1 exponent2 coefficient", half, " ")
      for (i in half) ok = ok && bytes[half[i]] == bytes["modulus"] / 2
      exit !ok
    }'
}
if [ ! -f $DIR/443.pvk ] || ! key_ok; then
  mkdir -p $DIR
  TMP=$(mktemp -d)
  until
    openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=portal.example" \
      -addext "subjectAltName=$(echo DNS:$NAMES | sed 's/ /,DNS:/g')" -keyout $TMP/key.pem -out $TMP/cert.pem 2>/dev/null
    openssl x509 -in $TMP/cert.pem -outform DER -out $DIR/443.cer
    openssl rsa -in $TMP/key.pem -outform PVK -pvk-none -out $DIR/443.pvk 2>/dev/null
    key_ok
  do :; done
  cert-sync --quiet --user $TMP/cert.pem
  rm -rf $TMP
fi
