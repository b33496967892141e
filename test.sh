#!/usr/bin/env bash
# Installs what the tests need (Mono, Xvfb), builds everything and runs the tests under Mono.
set -euo pipefail
cd "$(dirname "$0")"
if ! dpkg -s mono-complete xvfb xauth > /dev/null 2>&1; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete xvfb xauth
fi
MONO_IOMAP=all xvfb-run -a dotnet test LeadsMonitor.sln
