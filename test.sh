#!/usr/bin/env bash
# Builds the module, its stand-ins and its tests, then runs the tests under Mono.
# Prints "N passed, N failed" alone on its last line; exits non-zero when the build or a test fails.
set -uo pipefail
cd "$(dirname "$0")"
dotnet build LansaTra.WW.sln -nologo -v q -clp:ErrorsOnly || exit 1
runner=$(ls -d "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
out=$(mktemp)
mono "$runner" tests/LansaTra.WW.Tests/bin/Debug/net48/LansaTra.WW.Tests.dll -noshadow "$@" | tee "$out"
rc=${PIPESTATUS[0]}
summary=$(grep -E 'Total: [0-9]+' "$out" | tail -n 1)
rm -f "$out"
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$summary")
failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$summary")
errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$summary")
skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<<"$summary")
echo "$((${total:-0} - ${failed:-0} - ${skipped:-0})) passed, $((${failed:-0} + ${errors:-0})) failed"
[ -n "$summary" ] && [ "$rc" = 0 ]
