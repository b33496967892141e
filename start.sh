#!/usr/bin/env bash
# Starts Leads File Monitor under Mono, with the agency web service stand-in (stubs/LeadsWebService)
# on 127.0.0.1; the arguments pass to the program (e.g. "stop"). LEADS_STUB_VERSION and
# LEADS_STUB_EXE make the stand-in offer an update: the version it reports and the exe it serves.
set -e
cd "$(dirname "$0")"
dotnet build -nologo -v q LeadsMonitor.sln > /dev/null
export MONO_IOMAP=all
# What Windows and the installer give the program: its data folder and the user's Downloads.
mkdir -p "/usr/share/Leads File Monitor" "$HOME/Downloads" received
port=${LEADS_STUB_PORT:-8390}
mono stubs/LeadsWebService/bin/Debug/net48/LeadsWebService.exe "$port" stubs/LeadsWebService/keys.txt received "${LEADS_STUB_VERSION:-}" "${LEADS_STUB_EXE:-}" &
trap "kill $!" EXIT
for i in $(seq 100); do (echo > "/dev/tcp/127.0.0.1/$port") 2> /dev/null && break; sleep 0.1; done
export LEADS_WEB_SERVICE_URL="http://127.0.0.1:$port/eCitationAppAPI/"
run=(mono src/bin/Debug/net48/LeadsMonitor.exe "$@")
if [ -n "${DISPLAY:-}" ]; then "${run[@]}"; else xvfb-run -a "${run[@]}"; fi
