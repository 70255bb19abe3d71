#!/bin/sh
# Stand-in for the Windows system tools that the elevated job runner starts (sfc.exe, dism.exe,
# chkdsk.exe, ipconfig.exe, netsh.exe, net.exe, winmgmt.exe): each name here links to this script,
# which prints the name it was called by and its arguments, and exits 0. Put this folder first on PATH.
echo "$(basename "$0") $*"
