#!/usr/bin/env bash
# Starts the message viewer under Mono: ./start.sh [switches] [file]
# Builds it first when it is not built or its sources changed; runs under Xvfb when there is no display.
set -euo pipefail
root="$(cd "$(dirname "$0")" && pwd)"
exe="$root/MessageViewer/bin/Release/net48/MessageViewer.exe"
if [ ! -f "$exe" ] || [ -n "$(cd "$root" && find Zaltenor.SmartFormats MessageViewer stubs \( -name bin -o -name obj \) -prune -o -type f -newer "$exe" -print -quit)" ]; then
	(cd "$root" && dotnet build MessageViewer.sln -c Release >&2)
fi
export MONO_IOMAP=all MONO_BROWSER_ENGINE=webkit
# The viewer takes any argument that starts with '/' for a switch: an existing file is passed relative.
args=()
for a in "$@"; do
	if [[ "$a" == /* && -f "$a" ]]; then a="$(realpath --relative-to=. "$a")"; fi
	args+=("$a")
done
set -- "${args[@]+"${args[@]}"}"
if [ -z "${DISPLAY:-}" ]; then
	exec xvfb-run -a -s "-screen 0 1280x1024x24" mono "$exe" "$@"
fi
exec mono "$exe" "$@"
