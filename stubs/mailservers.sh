#!/usr/bin/env bash
# Starts and stops the stand-in mail servers for trying and testing the program: Dovecot
# for POP3 on 127.0.0.1:11110 and aiosmtpd for SMTP on 127.0.0.1:10025, both with user
# "agent" and password "secret". Run as root.
#   mailservers.sh start DIR   prepares DIR and starts both; mail for the program goes in
#                              DIR/mail/agent/new, what it sends lands in DIR/sent
#   mailservers.sh stop DIR    stops both
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
dir=$(mkdir -p "$2" && cd "$2" && pwd)
case "$1" in
start)
	mkdir -p "$dir/run" "$dir/sent" "$dir/mail/agent/new" "$dir/mail/agent/cur" "$dir/mail/agent/tmp"
	sed "s#@DIR@#$dir#g" "$here/dovecot.conf" > "$dir/dovecot.conf"
	echo "agent:{PLAIN}secret" > "$dir/passwd"
	chown -R dovecot:dovecot "$dir/mail"
	chmod 755 "$dir"
	dovecot -c "$dir/dovecot.conf"
	/usr/bin/python3 "$here/smtpserver.py" "$dir/sent" agent secret > "$dir/smtp.log" 2>&1 &
	echo $! > "$dir/smtp.pid"
	for port in 11110 10025; do
		for i in $(seq 50); do
			(exec 3<> "/dev/tcp/127.0.0.1/$port") 2> /dev/null && break
			sleep 0.2
		done
	done
	;;
stop)
	dovecot -c "$dir/dovecot.conf" stop || true
	kill "$(cat "$dir/smtp.pid")" 2> /dev/null || true
	;;
esac
