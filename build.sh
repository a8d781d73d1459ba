#!/usr/bin/env bash
# ./build.sh        builds the solution (Release)
# ./build.sh test   builds, then runs the tests under Mono and ends with "N passed, N failed"
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Tracker.sln -c Release -nologo -v q -clp:ErrorsOnly
[ "${1:-}" = test ] || exit 0
out=tests/Tracker.Tests/bin/Release/net48
# The tests run in the runner's own application domain (Mono's web services client spoils the
# settings of any other domain), so the runner sits beside them with the tests' configuration.
cp ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.* "$out/"
cp "$out/Tracker.Tests.dll.config" "$out/xunit.console.exe.config"
rm -f "$out/results.xml"
set +e
(cd "$out" && mono xunit.console.exe Tracker.Tests.dll -noshadow -appdomains denied -parallel none -xml results.xml)
code=$?
set -e
python3 - "$out/results.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().find("assembly")
print("%s passed, %s failed" % (a.get("passed"), int(a.get("failed")) + int(a.get("errors"))))
PY
exit $code
