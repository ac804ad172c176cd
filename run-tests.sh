#!/bin/bash
# Builds every part in Program.sln and runs all tests under Mono with xunit's console runner.
set -o pipefail
cd "$(dirname "$0")"
dotnet build Program.sln -nologo -v q -clp:NoSummary || exit 1
# jsdom, the desktop browser that the site tests press buttons in (tests/package.json).
[ -d tests/node_modules/jsdom ] || npm ci --prefix tests --no-audit --no-fund >/dev/null || exit 1
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
export MONO_IOMAP=all
mono "$runner" tests/bin/Debug/net48/VelleRix.Tests.exe -parallel none -xml tests/bin/results.xml | tee tests/bin/results.txt
status=$?
# The summary in the plain form: passed and failed counts on a line of their own.
python3 - <<'PY'
import xml.etree.ElementTree as ET
a = ET.parse("tests/bin/results.xml").getroot().find("assembly")
total, failed, errors = int(a.get("total")), int(a.get("failed")), int(a.get("errors"))
print("%d passed, %d failed" % (int(a.get("passed")), failed + errors))
PY
exit $status
