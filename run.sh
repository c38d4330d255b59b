#!/bin/sh
# Starts Product Designer 2003 under Mono with its stand-ins from stubs/ (see README).
# Usage: ./run.sh [document.prd]
# Uses $DISPLAY when set, else a private Xvfb through xvfb-run.
cd "$(dirname "$0")" || exit 1
dotnet build src/ProductDesigner.csproj -nologo -v q || exit 1
dotnet build stubs/AutoUpdate -nologo -v q || exit 1
export MONO_IOMAP=all PATH="$PWD/stubs:$PATH"

# The update service stand-in on 127.0.0.1:8731 (app.config), stopped by its PID at the end.
dotnet stubs/AutoUpdate/bin/Debug/AutoUpdate.dll &
service=$!
# The printer stand-in: CUPS with the PDF printer.
stubs/pdf-printer.sh start
# Excel, Word and Project count as installed when these HKLM keys exist (stubs/Office stands in for them).
# (Mono keeps HKLM under $MONO_REGISTRY_PATH, a folder a key, in lower case.)
for program in excel word "ms project"
do
	mkdir -p "${MONO_REGISTRY_PATH:-/etc/mono/registry}/LocalMachine/software/microsoft/office/11.0/$program"
done

if [ -n "$DISPLAY" ]
then
	mono src/bin/Debug/ProductDesigner.exe "$@"
else
	xvfb-run -a -s "-screen 0 1280x1024x24" mono src/bin/Debug/ProductDesigner.exe "$@"
fi
kill $service
