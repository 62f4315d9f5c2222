#!/usr/bin/env bash
# Stand-in printers for EldaRex on a machine without receipt printers (run as root; a second run does no harm).
#  - CUPS PDF queues (cups-pdf): PosPrinter (the graphic receipt printer), KitchenPrinter (an order printer
#    for AsyncPrinters) and Generic-Text-Only (a "Generic / Text" printer, taken by the line path).
#    Every job becomes a PDF named with its job id in $ELDAREX_PDF_DIR/<queue>/.
#  - The serial receipt printer: a socat pseudo-terminal pair; the library writes to $ELDAREX_SERIAL_PORT,
#    the far end $ELDAREX_SERIAL_FAR gets the bytes. Mono's SerialPort needs stubs/ptyserial.c on a
#    pseudo-terminal: it is built to $ELDAREX_SERIAL_SHIM, to be loaded with LD_PRELOAD.
# It also installs Mono with libgdiplus, which the library runs on.
set -e
ELDAREX_PDF_DIR=${ELDAREX_PDF_DIR:-/var/spool/eldarex}
ELDAREX_SERIAL_PORT=${ELDAREX_SERIAL_PORT:-/tmp/eldarex-serial}
ELDAREX_SERIAL_FAR=${ELDAREX_SERIAL_FAR:-/tmp/eldarex-serial-far}
ELDAREX_SERIAL_SHIM=${ELDAREX_SERIAL_SHIM:-/usr/local/lib/eldarex-ptyserial.so}
here=$(cd "$(dirname "$0")" && pwd)

missing=()
for package in mono-devel libgdiplus cups printer-driver-cups-pdf poppler-utils socat gcc libc6-dev fonts-dejavu-core; do
    dpkg -s "$package" >/dev/null 2>&1 || missing+=("$package")
done
if [ ${#missing[@]} -gt 0 ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${missing[@]}" >/dev/null
fi

pgrep -x cupsd >/dev/null || /usr/sbin/cupsd
for i in $(seq 50); do lpstat -r >/dev/null 2>&1 && break; sleep 0.2; done

for queue in PosPrinter KitchenPrinter Generic-Text-Only; do
    mkdir -p "$ELDAREX_PDF_DIR/$queue"
    printf 'Out %s\nAnonDirName %s\nLabel 1\nGrp lpadmin\n' "$ELDAREX_PDF_DIR/$queue" "$ELDAREX_PDF_DIR/$queue" \
        > "/etc/cups/cups-pdf-$queue.conf"
    lpstat -p "$queue" >/dev/null 2>&1 ||
        lpadmin -p "$queue" -E -v "cups-pdf:/$queue" -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd 2>/dev/null
done

if [ ! -f "$ELDAREX_SERIAL_SHIM" ] || [ "$here/ptyserial.c" -nt "$ELDAREX_SERIAL_SHIM" ]; then
    gcc -shared -fPIC -O2 -o "$ELDAREX_SERIAL_SHIM" "$here/ptyserial.c" -ldl
fi

if ! pgrep -f "socat.*$ELDAREX_SERIAL_FAR" >/dev/null; then
    nohup bash -c "while true; do socat pty,raw,echo=0,link=$ELDAREX_SERIAL_PORT pty,raw,echo=0,link=$ELDAREX_SERIAL_FAR; done" \
        >/dev/null 2>&1 &
    for i in $(seq 50); do [ -e "$ELDAREX_SERIAL_FAR" ] && break; sleep 0.1; done
fi
echo "stand-in printers ready: PDFs in $ELDAREX_PDF_DIR, serial port $ELDAREX_SERIAL_PORT (far end $ELDAREX_SERIAL_FAR)"
