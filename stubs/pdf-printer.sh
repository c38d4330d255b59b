#!/bin/sh
# Stand-in for a printer: a local CUPS server with one PDF printer (cups-pdf) as the default.
# Printed pages land as PDF files in $HOME/PDF.
#   stubs/pdf-printer.sh start   start cupsd, add the printer PDF; cupsd's PID goes to /run/cups/standin.pid
#   stubs/pdf-printer.sh stop    stop that cupsd
pidfile=/run/cups/standin.pid
case "$1" in
start)
	mkdir -p /run/cups
	if ! lpstat -r 2>/dev/null | grep -q "is running"; then
		/usr/sbin/cupsd -f &
		echo $! > $pidfile
		for i in 1 2 3 4 5 6 7 8 9 10; do lpstat -r 2>/dev/null | grep -q "is running" && break; sleep 1; done
	fi
	lpadmin -p PDF -v cups-pdf:/ -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd -E
	lpadmin -d PDF
	;;
stop)
	[ -f $pidfile ] && kill "$(cat $pidfile)" 2>/dev/null; rm -f $pidfile
	;;
esac
