#!/bin/bash
# Dependence check a user runs as root on a Linux source before a migration (shipped beside
# BeltaRia.exe in linux-client/dependencescript/). Checks what the p2v clone needs there (the same
# as "p2v -c 1"), prints one "<what>: OK|MISSING" line each and a last result line; exits 1 if
# anything is missing.
missing=0
check() { # check <what> <command...>
    local what=$1; shift
    if "$@" >/dev/null 2>&1; then echo "$what: OK"; else echo "$what: MISSING"; missing=1; fi
}
check "root user" test "$(id -u)" = 0
check "tar" command -v tar
check "head (coreutils)" command -v head
check "qemu-io (qemu-utils)" command -v qemu-io
check "qemu-img (qemu-utils)" command -v qemu-img
check "/tmp writable" test -w /tmp
if [ $missing = 0 ]; then
    echo "Result: all dependences found"
else
    echo "Result: dependences missing; install them (e.g. apt-get install qemu-utils tar coreutils) and run again"
fi
exit $missing
