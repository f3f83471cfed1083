#!/usr/bin/env bash
# Installs what a Debian machine lacks, starts the stand-ins, builds the whole solution and runs
# the tests under Mono.
set -euo pipefail
cd "$(dirname "$0")/.."

# Whether something answers on host $1, port $2; wait_for gives it up to ten seconds.
listening() { (exec 3<>"/dev/tcp/$1/$2") 2>/dev/null; }
wait_for() { for _ in $(seq 50); do listening "$1" "$2" && return; sleep 0.2; done; }

missing=()
for package in mono-complete xvfb libgdiplus mariadb-server cups printer-driver-cups-pdf x11-utils; do
  dpkg -s "$package" >/dev/null 2>&1 || missing+=("$package")
done
if [ ${#missing[@]} -gt 0 ]; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y "${missing[@]}"
fi

# MariaDB behind the SQL Server stand-in: database VCS with the program's schema.
service mariadb start >/dev/null
if ! mariadb -e "USE VCS" 2>/dev/null; then
  mariadb -e "CREATE DATABASE VCS CHARACTER SET utf8mb4"
  mariadb --init-command="SET SESSION sql_mode='MSSQL'" VCS < database/schema.sql
fi
for host in localhost 127.0.0.1; do
  mariadb -e "CREATE USER IF NOT EXISTS 'velvoro'@'$host' IDENTIFIED BY 'velvoro'; GRANT ALL ON VCS.* TO 'velvoro'@'$host'"
done

dotnet build VelvoRo.slnx

# The SQL Server stand-in on 127.0.0.1:1433, started once.
if ! listening 127.0.0.1 1433; then
  nohup dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServerStandIn.dll > /tmp/velvoro-sqlserver.log 2>&1 &
  wait_for 127.0.0.1 1433
fi

# The fixed host names of the ProductsConfig service and the update servers point at this machine,
# where their stand-ins answer.
grep -q "productsconfigservice.example" /etc/hosts || cat >> /etc/hosts <<'HOSTS'
127.0.0.2 productsconfigservice.example
127.0.0.3 download.updates.example download.exa.updates.example de.updates.example
HOSTS
if ! listening 127.0.0.2 80; then
  nohup mono stubs/ProductsConfigService/bin/Debug/net48/ProductsConfigService.exe > /tmp/velvoro-productsconfig.log 2>&1 &
fi
if ! listening 127.0.0.3 80; then
  nohup stubs/UpdateServer/update-server.sh /tmp/velvoro-tests/updates 127.0.0.3 80 > /tmp/velvoro-updates.log 2>&1 &
fi
wait_for 127.0.0.2 80
wait_for 127.0.0.3 80

# The PCSv2 REST server stand-in on 127.0.0.1:5080 with its data file.
if ! listening 127.0.0.1 5080; then
  nohup dotnet stubs/PCSv2Server/bin/Debug/net10.0/PCSv2Server.dll stubs/PCSv2Server/pcsv2-data.json YOUR_AUTH_SALT > /tmp/velvoro-pcsv2.log 2>&1 &
  wait_for 127.0.0.1 5080
fi

# The print preview needs a printer (CUPS with its PDF queue) and a display (Xvfb).
service cups start >/dev/null
for _ in $(seq 50); do lpstat -r 2>/dev/null | grep -q "is running" && break; sleep 0.2; done
lpstat -p PDF >/dev/null 2>&1 || lpadmin -p PDF -E -v cups-pdf:/ -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd 2>/dev/null
export DISPLAY=:99
if ! xdpyinfo >/dev/null 2>&1; then
  nohup Xvfb :99 -screen 0 1280x1024x24 >/dev/null 2>&1 &
  for _ in $(seq 50); do xdpyinfo >/dev/null 2>&1 && break; sleep 0.2; done
fi

dotnet test VelvoRo.slnx --no-build
