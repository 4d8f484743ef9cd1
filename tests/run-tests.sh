#!/usr/bin/env bash
# Builds the solution and runs every test with the xunit console runner under Mono, one test per
# process (the page keeps process-wide state: the cache connection pool, remoting channels), under
# one Xvfb display when there is none. Ends with the line "N passed, N failed".
set -u
root=$(cd "$(dirname "$0")/.." && pwd)
if [ -z "${DISPLAY:-}" ]; then
    exec xvfb-run -a -s "-screen 0 1600x1000x24" bash "$0" "$@"
fi
cd "$root"
dotnet build EventsManagerStatus.sln -nologo -v q || { echo "0 passed, 1 failed"; exit 1; }
packages=$(dotnet nuget locals global-packages --list | sed 's/^[^:]*: *//')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
tests="$root/tests/EventsManagerStatus.Tests/bin/Debug/net48/EventsManagerStatus.Tests.dll"
export MONO_IOMAP=all
passed=0; failed=0; failures=""
# Test methods: each [Fact] of a public class under tests/EventsManagerStatus.Tests, filtered by
# the optional first argument.
for name in $(awk '/^ *public (sealed )?class /{ c=$0; sub(/.*class /,"",c); sub(/[ :].*/,"",c) }
                   /\[Fact/{ f=1; next }
                   f && /public void /{ m=$0; sub(/.*public void /,"",m); sub(/\(.*/,"",m); print "EventsManagerStatus.Tests." c "." m; f=0 }' \
                  "$root"/tests/EventsManagerStatus.Tests/*.cs | grep -- "${1:-.}"); do
    out=$(timeout 90 mono --debug "$runner" "$tests" -method "$name" -noshadow -nologo -parallel none 2>&1)
    # The runner's summary line: "Total: T, Errors: E, Failed: F, Skipped: S, Time: ...".
    read -r total errors fails < <(echo "$out" | sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\).*/\1 \2 \3/p' | tail -n 1)
    if [ "${total:-0}" -gt 0 ] && [ "$errors" -eq 0 ] && [ "$fails" -eq 0 ]; then
        passed=$((passed + total)); echo "PASS $name"
    else
        failed=$((failed + (${fails:-0} > 0 ? fails : 1))); failures="$failures $name"; echo "FAIL $name"; echo "$out" | tail -n 40
    fi
done
[ -n "$failures" ] && echo "Failed:$failures"
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ] && [ "$passed" -gt 0 ]
