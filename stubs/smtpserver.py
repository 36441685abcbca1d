# Stand-in SMTP server for trying and testing the program: aiosmtpd, from Debian's
# python3-aiosmtpd, on 127.0.0.1:10025. It takes AUTH LOGIN for the user and password it is
# given, without TLS, and saves every message it receives as a file in a folder.
# Usage: /usr/bin/python3 smtpserver.py FOLDER USER PASSWORD
import os
import sys
import time

from aiosmtpd.controller import Controller
from aiosmtpd.smtp import AuthResult

folder, user, password = sys.argv[1], sys.argv[2].encode(), sys.argv[3].encode()


class Handler:
    async def handle_HELO(self, server, session, envelope, hostname):
        # axSmtp says HELO, and aiosmtpd takes AUTH only in an extended session.
        session.host_name = hostname
        session.extended_smtp = True
        return '250 {}'.format(server.hostname)

    async def handle_DATA(self, server, session, envelope):
        name = os.path.join(folder, '{:.6f}.eml'.format(time.time()))
        with open(name, 'wb') as f:
            f.write(b'X-Rcpt-To: ' + ', '.join(envelope.rcpt_tos).encode() + b'\r\n')
            f.write(envelope.original_content)
        return '250 OK'


def authenticator(server, session, envelope, mechanism, auth_data):
    return AuthResult(success=auth_data.login == user and auth_data.password == password)


controller = Controller(Handler(), hostname='127.0.0.1', port=10025, authenticator=authenticator,
                        auth_require_tls=False)
controller.start()
try:
    while True:
        time.sleep(3600)
finally:
    controller.stop()
