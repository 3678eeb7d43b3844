#!/usr/bin/env bash
# Starts the N3G9WB stand-in router (stubs/N3G9WBRouter) on 127.0.0.1 and SyriVel under Xvfb, pointed at it.
# Usage: bash stubs/start.sh [--no-sim]
set -e
cd "$(dirname "$0")/.."
dotnet build SyriVel.sln -nologo -v q
out=SyriVel/bin/Debug/net48
# Host set-up under Mono. Windows always has the Run key; Mono's registry has it only once something creates it.
mkdir -p ~/.mono/registry/CurrentUser/software/microsoft/windows/currentversion/run
# The client's user settings, written where Mono's settings provider reads them, each at its default but for the device
# at the stand-in's address and no Settings.Upgrade(). Mono's provider reads no userSettings from SyriVel.exe.config,
# and its Upgrade and Save write an empty value for every setting that still holds its default: so each is written here.
dir=${XDG_DATA_HOME:-~/.local/share}/SyriVel/SyriVel.exe_Url_$(printf '%s' "file://$(realpath $out/SyriVel.exe)" | sha1sum | cut -c1-40)
mkdir -p "$dir"
{
    echo '<?xml version="1.0" encoding="utf-8"?>'
    echo '<configuration><configSections><sectionGroup name="userSettings" type="System.Configuration.UserSettingsGroup, System">'
    echo '<section name="SyriVel.Properties.Settings" type="System.Configuration.ClientSettingsSection, System" /></sectionGroup></configSections>'
    echo '<userSettings><SyriVel.Properties.Settings>'
    awk '/UserScopedSetting/ { user = 1 } /DefaultSettingValue/ { split($0, q, "\""); value = q[2] }
        /public / && user { print "<setting name=\"" $3 "\" serializeAs=\"String\"><value>" value "</value></setting>"; user = 0 }' \
        SyriVel/src/Properties/Settings.Designer.cs |
        sed -e '/"lanipaddress"/s|<value>.*</value>|<value>127.0.0.1</value>|' -e '/"upgradeSettings"/s|True|False|'
    echo '</SyriVel.Properties.Settings></userSettings></configuration>'
} > "$dir/user.config"
mono stubs/N3G9WBRouter/bin/Debug/net48/N3G9WBRouter.exe 127.0.0.1 "$@" &
router=$!
trap 'kill $router' EXIT
xvfb-run -a -s "-screen 0 1024x768x24" mono $out/SyriVel.exe
