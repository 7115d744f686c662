#!/usr/bin/env bash
# Starts the example (the host's part): bash example/run.sh [BREAK|TURNS|MEMORIAL]
set -euo pipefail
root="$(cd "$(dirname "$0")/.." && pwd)"
dotnet build "$root/example/Example.csproj" -nologo -v q >/dev/null
exe="$root/example/bin/Debug/net48/Example.exe"
# The Windows folders that the library names are laid out under this working folder.
mkdir -p "$root/example/work" && cd "$root/example/work"
if [ -n "${DISPLAY:-}" ]; then MONO_IOMAP=all mono "$exe" "$@"
else MONO_IOMAP=all xvfb-run -a mono "$exe" "$@"; fi
