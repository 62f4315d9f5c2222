#!/usr/bin/env bash
# Starts the stand-in printers of stubs/ (installing what is missing, as root), builds everything and runs the tests under Mono with xunit's console runner.
set -e
cd "$(dirname "$0")/.."
bash stubs/printers.sh
dotnet build -nologo -v q -c Release tests/EldaRex.Tests/EldaRex.Tests.csproj
dotnet build -nologo -v q -c Release examples/PrintInvoice/PrintInvoice.csproj
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
set +e
LD_PRELOAD=${ELDAREX_SERIAL_SHIM:-/usr/local/lib/eldarex-ptyserial.so} \
    mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/EldaRex.Tests/bin/Release/net48/EldaRex.Tests.dll -parallel none -noshadow "$@" | tee /tmp/eldarex-tests.log
status=${PIPESTATUS[0]}
set -e
summary=$(grep -o 'Total: [0-9]*, Errors: [0-9]*, Failed: [0-9]*, Skipped: [0-9]*' /tmp/eldarex-tests.log | tail -1)
if [ -n "$summary" ]; then
    read -r total errors failed skipped <<<"$(echo "$summary" | tr -dc '0-9 ,' | tr ',' ' ')"
    echo "$((total - errors - failed - skipped)) passed, $((errors + failed)) failed, $skipped skipped"
fi
exit "$status"
