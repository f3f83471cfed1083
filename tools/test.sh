#!/usr/bin/env bash
# Installs what a Debian machine lacks, starts the stand-ins, builds the whole solution and runs
# the tests under Mono.
set -euo pipefail
cd "$(dirname "$0")/.."

missing=()
for package in mono-complete xvfb libgdiplus mariadb-server; do
  dpkg -s "$package" >/dev/null 2>&1 || missing+=("$package")
done
if [ ${#missing[@]} -gt 0 ]; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y "${missing[@]}"
fi

dotnet build VelvoRo.slnx
dotnet test VelvoRo.slnx --no-build
