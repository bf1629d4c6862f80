#!/usr/bin/env bash
# Installs and starts what the API and its tests need on this machine, in place of production's
# outside services: MariaDB for SQL Server (see SqlServer/), Liberation Sans for PDFsharp's fonts,
# the SMTP server (smtp/) and OpenAI's edits endpoint (openai/).
set -eu
here=$(cd "$(dirname "$0")" && pwd)
need=""
for p in mariadb-server fonts-liberation python3-aiosmtpd openssl ca-certificates; do
  dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"
done
if [ -n "$need" ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need >/dev/null
fi
service mariadb start >/dev/null
mysql -uroot <<'SQL'
CREATE USER IF NOT EXISTS 'facturacion'@'localhost' IDENTIFIED BY 'facturacion';
CREATE USER IF NOT EXISTS 'facturacion'@'127.0.0.1' IDENTIFIED BY 'facturacion';
GRANT ALL PRIVILEGES ON *.* TO 'facturacion'@'localhost';
GRANT ALL PRIVILEGES ON *.* TO 'facturacion'@'127.0.0.1';
FLUSH PRIVILEGES;
SQL

# SMTP stand-in with STARTTLS: a certificate for localhost, trusted by this machine.
certs=/var/lib/facturacion-stubs
if [ ! -f "$certs/localhost.crt" ]; then
  mkdir -p "$certs"
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=localhost" \
    -addext "subjectAltName=DNS:localhost,IP:127.0.0.1" \
    -keyout "$certs/localhost.key" -out "$certs/localhost.crt" 2>/dev/null
  cp "$certs/localhost.crt" /usr/local/share/ca-certificates/facturacion-localhost.crt
  update-ca-certificates >/dev/null
fi
pkill -f smtp_stub.py || true
pkill -f edits_stub.py || true
mkdir -p /tmp/facturacion-mail
setsid nohup /usr/bin/python3 "$here/smtp/smtp_stub.py" --port 2525 --folder /tmp/facturacion-mail \
  --cert "$certs/localhost.crt" --key "$certs/localhost.key" \
  --user sender@localhost --password stand-in-password >/tmp/smtp-stub.log 2>&1 &
setsid nohup python3 "$here/openai/edits_stub.py" 8787 >/tmp/edits-stub.log 2>&1 &
for port in 2525 8787; do
  for i in $(seq 1 50); do (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null && break; sleep 0.1; done
done
