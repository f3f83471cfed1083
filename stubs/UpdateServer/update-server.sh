#!/usr/bin/env bash
# Stand-in for the SYRATO update download servers (*.updates.example), which cannot be had here:
# Python's own HTTP file server serves a folder of .dat version files and setup .exe files under
# /VelvoRo/<folder>/Last/ and /VelvoRo/<folder>/Patch/ (the query string, ?cid=..., is not read).
# Usage: update-server.sh FOLDER ADDRESS PORT
set -euo pipefail
mkdir -p "$1/VelvoRo"
exec python3 -m http.server --directory "$1" --bind "$2" "$3"
