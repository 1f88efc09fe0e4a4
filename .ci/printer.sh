#!/usr/bin/env bash
# Starts CUPS where it is not running and makes the cups-pdf queue "PDF" the default printer.
running() { lpstat -r 2>/dev/null | grep -q "is running"; }
if ! running; then
    /usr/sbin/cupsd
    for i in $(seq 1 40); do running && break; sleep 0.25; done
fi
if ! lpstat -p PDF >/dev/null 2>&1; then
    lpadmin -p PDF -E -v cups-pdf:/ -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd 2>/dev/null || lpadmin -p PDF -E -v cups-pdf:/ -m raw
fi
lpadmin -d PDF
