#!/usr/bin/env bash
# Starts Debian's real DICT server, dictd, with the databases dict-devil and dict-vera, on
# 127.0.0.1 port 2628; no stand-in. Installs the packages with apt-get when they are missing.
set -euo pipefail

if ! dpkg -s dictd dict-devil dict-vera >/dev/null 2>&1; then
	apt-get update
	DEBIAN_FRONTEND=noninteractive apt-get install -y dictd dict-devil dict-vera
fi

answers() { (exec 3<>/dev/tcp/127.0.0.1/2628) 2>/dev/null; }

if ! answers; then
	dictd --listen-to 127.0.0.1 -p 2628
	for i in $(seq 1 50); do
		answers && break
		sleep 0.1
	done
fi
answers
