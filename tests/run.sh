#!/usr/bin/env bash
# Builds the program, its stand-ins and the tests, then runs the tests under Mono with a display
# and a home and registry of their own; the last line reads "N passed, N failed".
cd "$(dirname "$0")/.." || exit 1
dotnet build tests/Zentadex.Tests.csproj -nologo -v q || exit 1
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
export HOME=$(mktemp -d) MONO_IOMAP=all
export MONO_REGISTRY_PATH=$HOME/registry
out=$(mktemp) displayfile=$(mktemp)
# Xvfb writes its display number once it is ready.
Xvfb -displayfd 3 -screen 0 1280x1024x24 -nolisten tcp 3>"$displayfile" 2>/dev/null &
xvfb=$!
for i in $(seq 50); do [ -s "$displayfile" ] && break; sleep 0.1; done
export DISPLAY=:$(cat "$displayfile")
mono "$packages/xunit.runner.console/2.9.3/tools/net452/xunit.console.exe" \
  tests/bin/Debug/net48/Zentadex.Tests.dll -noshadow -noappdomain -parallel none 2>&1 | tee "$out"
kill $xvfb
summary=$(grep -E "^ *=== TEST EXECUTION SUMMARY ===" -A 3 "$out" | grep -oE "Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+" | tail -1)
total=$(echo "$summary" | sed -E 's/Total: ([0-9]+).*/\1/')
errors=$(echo "$summary" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
failed=$(echo "$summary" | sed -E 's/.*Failed: ([0-9]+)/\1/')
[ -n "$summary" ] || { echo "0 passed, 1 failed"; exit 1; }
echo "$((total - failed - errors)) passed, $((failed + errors)) failed"
[ "$failed" = 0 ] && [ "$errors" = 0 ] && [ "$total" -gt 0 ]
