#!/usr/bin/env bash
# Installs what is missing, builds the whole solution and runs all tests (net48 under Mono, on Xvfb).
set -euo pipefail
cd "$(dirname "$0")"

need=()
command -v mono >/dev/null || need+=(mono-complete)
command -v xvfb-run >/dev/null || need+=(xvfb)
command -v xauth >/dev/null || need+=(xauth)
[ -e /usr/lib/libgdiplus.so.0 ] || need+=(libgdiplus)
[ -d /usr/share/fonts/truetype/dejavu ] || need+=(fonts-dejavu-core)
command -v pdftotext >/dev/null || need+=(poppler-utils)
if [ ${#need[@]} -gt 0 ]; then
	apt-get update -qq
	DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${need[@]}"
fi

export MONO_IOMAP=all MONO_BROWSER_ENGINE=webkit
dotnet build MessageViewer.sln -c Release
for t in tests/*/*.csproj; do
	xvfb-run -a -s "-screen 0 1280x1024x24" dotnet test "$t" -c Release --no-build
done
