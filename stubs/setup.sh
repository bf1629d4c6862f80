#!/usr/bin/env bash
# Installs and starts what the API and its tests need on this machine, in place of production's
# outside services: MariaDB for SQL Server (see SqlServer/), Liberation Sans for PDFsharp's fonts.
set -eu
here=$(cd "$(dirname "$0")" && pwd)
need=""
for p in mariadb-server fonts-liberation; do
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
