#!/usr/bin/env bash
# Builds the program and its tests, then runs the tests under Mono on a virtual screen.
# They work in the test output folder, where the program's InstalledPath and ConnectionString
# point, and keep their settings in a scratch registry of their own.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build MobileWallet.Tests.csproj
runner="$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
export MONO_REGISTRY_PATH="$(mktemp -d)"
cd bin/Debug/net48
timeout 900 xvfb-run -a mono "$runner" MobileWallet.Tests.dll -noshadow -parallel none "$@"
