#!/bin/sh
# Builds the program and its tests, then runs the tests under Xvfb with a fresh HOME
# (HKCU, the recent files, the printed PDFs' owner stays root) and a fresh MONO_REGISTRY_PATH (HKLM).
# Usage: tests/run.sh [xunit.console options, e.g. -class Requirements.Tests.GridTests]
cd "$(dirname "$0")/.." || exit 1
dotnet build tests/ProductDesigner.Tests -nologo -v q || exit 1
dotnet build stubs/AutoUpdate -nologo -v q || exit 1
export HOME=$(mktemp -d) MONO_REGISTRY_PATH=$(mktemp -d) MONO_IOMAP=all PATH="$PWD/stubs:$PATH"
cd tests/ProductDesigner.Tests/bin/Debug || exit 1
xvfb-run -a -s "-screen 0 1280x1024x24" mono xunit.console.exe ProductDesigner.Tests.dll -parallel none "$@"
