#!/usr/bin/env bash
# Starts the stand-in printers, builds the example and prints one invoice to PosPrinter.
set -e
cd "$(dirname "$0")/.."
bash stubs/printers.sh
dotnet build -nologo -v q -c Release examples/PrintInvoice/PrintInvoice.csproj
cd examples/PrintInvoice/bin/Release/net48
mono PrintInvoice.exe
