#!/bin/bash
# Stand-in for the Linux source machine: this machine, reached as root with a password through
# Debian's OpenSSH server on 127.0.0.1 port 22. Run as root: "start-source.sh PASSWORD".
# Sets root's password, installs the stand-in lsmod/modprobe in /usr/local/lib/linux-source/bin
# (first on PATH in this sshd's sessions), writes /etc/ssh/sshd_linux_source.conf and starts
# /usr/sbin/sshd with it (no systemd). Running it again restarts that sshd with the new password.
set -e
pw=$1
if [ -z "$pw" ]; then
    echo "usage: $0 PASSWORD" >&2
    exit 2
fi
if [ "$(id -u)" != 0 ]; then
    echo "$0: must run as root" >&2
    exit 1
fi
here=$(cd "$(dirname "$0")" && pwd)
bindir=/usr/local/lib/linux-source/bin
conf=/etc/ssh/sshd_linux_source.conf
pidfile=/run/sshd_linux_source.pid

if [ ! -x /usr/sbin/sshd ]; then
    echo "$0: /usr/sbin/sshd not found (apt-get install openssh-server)" >&2
    exit 1
fi
echo "root:$pw" | chpasswd

mkdir -p "$bindir"
install -m 755 "$here/source-bin/lsmod" "$here/source-bin/modprobe" "$bindir/"

mkdir -p /run/sshd
chmod 755 /run/sshd
ssh-keygen -A >/dev/null
cat >"$conf" <<CONF
# sshd for the Linux source stand-in (written by stubs/linux-source/start-source.sh)
ListenAddress 127.0.0.1:22
PidFile $pidfile
HostKey /etc/ssh/ssh_host_ed25519_key
HostKey /etc/ssh/ssh_host_ecdsa_key
HostKey /etc/ssh/ssh_host_rsa_key
PermitRootLogin yes
PasswordAuthentication yes
KbdInteractiveAuthentication no
PubkeyAuthentication yes
UsePAM yes
SetEnv PATH=$bindir:/usr/local/sbin:/usr/local/bin:/usr/sbin:/usr/bin:/sbin:/bin
Subsystem sftp /usr/lib/openssh/sftp-server
CONF
/usr/sbin/sshd -t -f "$conf"

# Stop the sshd this script started before, then start it anew.
if [ -f "$pidfile" ] && kill -0 "$(cat "$pidfile")" 2>/dev/null; then
    kill "$(cat "$pidfile")"
    for i in $(seq 50); do kill -0 "$(cat "$pidfile" 2>/dev/null)" 2>/dev/null || break; sleep 0.1; done
fi
/usr/sbin/sshd -f "$conf"
for i in $(seq 50); do
    if bash -c 'exec 3<>/dev/tcp/127.0.0.1/22' 2>/dev/null; then
        echo "Linux source stand-in: sshd on 127.0.0.1:22 (root, password set), config $conf"
        exit 0
    fi
    sleep 0.1
done
echo "$0: sshd did not start listening on 127.0.0.1:22" >&2
exit 1
