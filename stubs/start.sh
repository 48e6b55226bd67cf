#!/usr/bin/env bash
# Stand-in for the Windows installer: lays out the home folder (the build output, or the folder
# given as $1) with configuration.txt, whose AppPath it sets to that folder, splash.jpg and the
# tour stand-in HP_BW.exe; writes the LocalMachine value AppPath = <home>\HP_BW.exe that Main
# reads into Mono's registry under MONO_REGISTRY_PATH (<home>/registry unless set); then starts
# DorvoBex.exe with mono.
set -e
here=$(cd "$(dirname "$0")" && pwd)
src="$here/../src"
out="$src/bin/Debug/net48"
home=$(mkdir -p "${1:-$out}" && cd "${1:-$out}" && pwd)
sed "s|<AppPath>.*</AppPath>|<AppPath>$home</AppPath>|" "$src/configuration.txt" > "$home/configuration.txt"
cp "$src/splash.jpg" "$here/HP_BW.exe" "$home/"
export MONO_REGISTRY_PATH="${MONO_REGISTRY_PATH:-$home/registry}"
csharp -e "Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@\"SOFTWARE\PelsaTor\EvlaRia Manager Demo\").SetValue(\"AppPath\", @\"$home\HP_BW.exe\");"
MONO_IOMAP=all exec mono "$out/DorvoBex.exe"
