#!/usr/bin/env bash
# Installs what the project needs on a Debian machine: Mono (runs the net48 build and its tests),
# Xvfb (a display for the Windows Forms screens), libgdiplus (System.Drawing under Mono),
# libgtk-3-0 (needed by OpenCvSharp's native library) and a CJK font for the Chinese captions.
set -e
pkgs="mono-complete xvfb xauth libgdiplus libgtk-3-0 fonts-wqy-zenhei"
missing=""
for p in $pkgs; do dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"; done
if [ -n "$missing" ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing
fi
