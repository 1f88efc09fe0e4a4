#!/usr/bin/env bash
# Builds everything and runs the tests (xunit under Mono, inside a virtual X display).
set -euo pipefail
cd "$(dirname "$0")"

dotnet build tests/Tests.csproj -c Release -nologo -v q
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
export MONO_IOMAP=all
bash .ci/printer.sh
xvfb-run -a mono "$runner" tests/bin/Release/net48/TALMEBEX.FoodBenefitsEBT.Tests.dll -parallel none -noshadow -xml tests/bin/results.xml
python3 - <<'PY'
import xml.etree.ElementTree as ET
a = ET.parse("tests/bin/results.xml").getroot().find("assembly")
print(f"{int(a.get('passed'))} passed, {int(a.get('failed'))} failed, {int(a.get('skipped'))} skipped")
PY
