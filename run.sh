#!/usr/bin/env bash
# The report console's commands (see README.md):
#   ./run.sh test    installs what is missing, builds every part, runs the tests under Xvfb
#   ./run.sh start   installs what is missing, builds and starts the console (under xvfb-run where there is no display)
#   ./run.sh schedule  runs the scheduler host example once: the due scheduled reports are generated
set -euo pipefail
cd "$(dirname "$0")"
root=$(pwd)
out="$root/out"

install() {
	local missing=()
	command -v mono >/dev/null || missing+=(mono-runtime mono-devel)
	command -v csharp >/dev/null || missing+=(mono-devel)
	[ -f /usr/lib/mono/4.5/System.Windows.Forms.dll ] || missing+=(libmono-system-windows-forms4.0-cil)
	[ -f /usr/lib/mono/4.5/System.Web.dll ] || missing+=(libmono-system-web4.0-cil)
	[ -f /usr/lib/mono/4.5/System.Messaging.dll ] || missing+=(libmono-system-messaging4.0-cil)
	[ -f /usr/lib/mono/4.5/Mono.Data.Sqlite.dll ] || missing+=(libmono-sqlite4.0-cil)
	command -v sqlite3 >/dev/null || missing+=(sqlite3)
	command -v gcc >/dev/null || missing+=(gcc)
	command -v xvfb-run >/dev/null || missing+=(xvfb xauth)
	if [ ${#missing[@]} -gt 0 ]; then
		apt-get update -qq
		DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${missing[@]}" >/dev/null
	fi
}

# What the installer would write: the registry values that Config reads, in Mono's file registry.
seed_registry() {
	mkdir -p "$out/logs"
	export MONO_REGISTRY_PATH="$out/registry"
	csharp -e "var k = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@\"SOFTWARE\\ReportConsole\\Config\");
		k.SetValue(\"DataDir\", \"$out/data\"); k.SetValue(\"LogDir\", \"$out/logs\"); k.SetValue(\"Debug\", 1);
		Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@\"SOFTWARE\\ReportConsole\").SetValue(\"Build\", \"1\");"
}

export MONO_IOMAP=all
install
case "${1:-test}" in
	test)
		dotnet build ReportConsole.sln -nologo -v q
		seed_registry
		timeout 900 xvfb-run -a dotnet test tests/Tests.csproj --no-build -nologo
		;;
	start)
		dotnet build ReportConsole.sln -nologo -v q
		seed_registry
		cd "$out"
		if [ -n "${DISPLAY:-}" ]; then mono Framework.exe; else xvfb-run -a mono Framework.exe; fi
		;;
	schedule)
		dotnet build ReportConsole.sln -nologo -v q
		seed_registry
		cd "$out"
		if [ -n "${DISPLAY:-}" ]; then mono SchedulerHost.exe; else xvfb-run -a mono SchedulerHost.exe; fi
		;;
	*)
		echo "usage: $0 test|start|schedule" >&2; exit 2 ;;
esac
