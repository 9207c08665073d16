#!/usr/bin/env bash
# Builds the module, its stand-ins and its tests, then runs the tests under Mono.
# Prints "N passed, N failed" alone on its last line; exits non-zero when the build or a test fails.
set -uo pipefail
cd "$(dirname "$0")"
dotnet build LansaTra.WW.sln -nologo -v q -clp:ErrorsOnly || exit 1
# The stand-in servers the tests reach, on the ports of the sample INI: SQL Server (14330), SMTP (2525).
work=$(mktemp -d)
dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServerStandIn.dll --port 14330 --data "$work/sqlserver" \
  --schema src/LansaTra.WW.BusinessRepository/Database/ApprovalDatabase.sql > "$work/sqlserver.log" 2>&1 &
servers=$!
dotnet stubs/Smtp/bin/Debug/net10.0/SmtpStandIn.dll --port 2525 --mail "$work/mail" > "$work/smtp.log" 2>&1 &
servers="$servers $!"
trap 'kill $servers 2>/dev/null; rm -rf "$work"' EXIT
for port in 14330 2525; do
  for i in $(seq 100); do (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null && break; sleep 0.1; done
done
export WW_MAIL_FOLDER="$work/mail"
runner=$(ls -d "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
out=$(mktemp)
MONO_IOMAP=all mono "$runner" tests/LansaTra.WW.Tests/bin/Debug/net48/LansaTra.WW.Tests.dll -noshadow "$@" | tee "$out"
rc=${PIPESTATUS[0]}
summary=$(grep -E 'Total: [0-9]+' "$out" | tail -n 1)
rm -f "$out"
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$summary")
failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$summary")
errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$summary")
skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<<"$summary")
echo "$((${total:-0} - ${failed:-0} - ${skipped:-0})) passed, $((${failed:-0} + ${errors:-0})) failed"
[ -n "$summary" ] && [ "$rc" = 0 ]
