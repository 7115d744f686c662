#!/usr/bin/env bash
# Builds the library and runs every test under Mono and Xvfb, in a fresh temporary working
# folder and HOME (registry values and the Windows folder layout live there).
set -euo pipefail
root="$(cd "$(dirname "$0")/.." && pwd)"
dotnet build "$root/tests/AGE.Tests.csproj" -c Debug -nologo -v q
runner="$(ls -d "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48)/xunit.console.exe"
work="$(mktemp -d /tmp/age-tests.XXXXXX)"
cd "$work"
AGE_TEST_DIR="$work" HOME="$work" MONO_IOMAP=all xvfb-run -a -s "-screen 0 1280x1024x24" \
  timeout 1500 mono "$runner" "$root/tests/bin/Debug/net48/AGE.Tests.dll" -noshadow -parallel none "$@"
