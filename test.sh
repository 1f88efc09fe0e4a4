#!/usr/bin/env bash
# Builds everything and runs the tests (xunit under Mono, inside a virtual X display).
set -euo pipefail
cd "$(dirname "$0")"

dotnet build tests/Tests.csproj -c Release -nologo -v q
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
export MONO_IOMAP=all
# Without gdb, Mono ends at once on a native crash instead of waiting for a debugger.
export MONO_DEBUG=no-gdb-backtrace
bash .ci/printer.sh
# libgdiplus can crash natively when fonts are freed from the finalizer thread; a run that
# dies that way (no results written) is run again, at most three times in all.
rm -f tests/bin/results.xml
for attempt in 1 2 3; do
    status=0
    timeout 300 xvfb-run -a mono "$runner" tests/bin/Release/net48/TALMEBEX.FoodBenefitsEBT.Tests.dll -parallel none -noshadow -xml tests/bin/results.xml || status=$?
    [ -f tests/bin/results.xml ] && break
    echo "The test run died (status $status) before writing its results; running it again."
done
python3 - <<'PY'
import xml.etree.ElementTree as ET
a = ET.parse("tests/bin/results.xml").getroot().find("assembly")
print(f"{int(a.get('passed'))} passed, {int(a.get('failed'))} failed, {int(a.get('skipped'))} skipped")
PY
exit $status
