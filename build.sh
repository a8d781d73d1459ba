#!/usr/bin/env bash
# ./build.sh        builds the solution (Release)
# ./build.sh test   builds, then runs the tests under Mono and ends with "N passed, N failed"
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Tracker.sln -c Release -nologo -v q -clp:ErrorsOnly
[ "${1:-}" = test ] || exit 0
out=tests/Tracker.Tests/bin/Release/net48
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe)
rm -f "$out/results.xml"
set +e
mono "$runner" "$out/Tracker.Tests.dll" -noshadow -parallel none -xml "$out/results.xml"
code=$?
set -e
python3 - "$out/results.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().find("assembly")
print("%s passed, %s failed" % (a.get("passed"), int(a.get("failed")) + int(a.get("errors"))))
PY
exit $code
