#!/usr/bin/env bash
# Stand-in for the Sage 300 Web UI host: starts the WW module in its example site on 127.0.0.1.
# Builds if needed, lays out the site in run/site (data in run/data), starts the SQL Server and SMTP
# stand-ins, mono-fastcgi-server4 and nginx, and prints the address.  Stop with: start.sh stop
set -uo pipefail
root=$(cd "$(dirname "$0")/../.." && pwd)
cd "$root"
run=$root/run
port=${WW_PORT:-8080}
fastcgi=${WW_FASTCGI_PORT:-9000}
if [ "${1:-}" = stop ]; then
  [ -f "$run/nginx.pid" ] && kill $(cat "$run/nginx.pid") 2>/dev/null
  [ -f "$run/pids" ] && kill $(cat "$run/pids") 2>/dev/null
  rm -f "$run/pids"
  exit 0
fi
[ -f stubs/Sage300Web/bin/Debug/net48/Sage300Web.dll ] || dotnet build LansaTra.WW.sln -nologo -v q -clp:ErrorsOnly || exit 1
[ -d stubs/Sage300Web/node_modules ] || (cd stubs/Sage300Web && npm ci --no-audit --no-fund >/dev/null) || exit 1

rm -rf "$run/site" && mkdir -p "$run/site/Areas/WW" "$run/site/Logs" "$run/site/Scripts/lib" "$run/mail" "$run/nginx-tmp"
cp -r stubs/Sage300Web/site/. "$run/site/"
cp -r src/LansaTra.WW.Web/Areas/WW/Views src/LansaTra.WW.Web/Areas/WW/Scripts "$run/site/Areas/WW/"
cp -r stubs/Sage300Web/bin/Debug/net48 "$run/site/bin"
lib=stubs/Sage300Web/node_modules
cp $lib/jquery/dist/jquery.min.js $lib/knockout/build/output/knockout-latest.js \
   $lib/knockout-mapping/dist/knockout.mapping.min.js "$run/site/Scripts/lib/"
[ -d "$run/data" ] || cp -a stubs/data "$run/data"

# LD_LIBRARY_PATH: the native stand-ins, for the assemblies that ASP.NET loads from its shadow copies
export SAGE300_SHARED_DATA=$run/data MONO_IOMAP=all LD_LIBRARY_PATH="$run/site/bin"
export WW_APPROVAL_DATABASE="Data Source=127.0.0.1,14330;Initial Catalog=WWAPPROVAL;User ID=ww;Password=sample"
dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServerStandIn.dll --port 14330 --data "$run/sqlserver" \
  --schema src/LansaTra.WW.BusinessRepository/Database/ApprovalDatabase.sql > "$run/sqlserver.log" 2>&1 &
echo $! > "$run/pids"
dotnet stubs/Smtp/bin/Debug/net10.0/SmtpStandIn.dll --port 2525 --mail "$run/mail" > "$run/smtp.log" 2>&1 &
echo $! >> "$run/pids"
fastcgi-mono-server4 /applications=/:"$run/site" /socket=tcp:127.0.0.1:$fastcgi > "$run/fastcgi.log" 2>&1 &
echo $! >> "$run/pids"
sed "s#RUN#$run#g; s#PORT#$port#g; s#FASTCGI#$fastcgi#g" stubs/Sage300Web/nginx.conf > "$run/nginx.conf"
nginx -c "$run/nginx.conf" -p "$run" || exit 1
for i in $(seq 100); do (exec 3<>/dev/tcp/127.0.0.1/$fastcgi) 2>/dev/null && break; sleep 0.2; done
echo "WW module started: http://127.0.0.1:$port/sample/22222222-2222-2222-2222-222222222222/WW/LicenseInfo"
echo "(sessions: stubs/data/Web/sessions.json; mail in $run/mail; stop with: bash stubs/Sage300Web/start.sh stop)"
