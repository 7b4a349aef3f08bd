# Local SMTP server for 012 Email_System's runs and tests: Debian's aiosmtpd with STARTTLS and
# AUTH (only the given user and password), keeping each message it receives in a maildir.
# Mono's SmtpClient speaks only TLS 1.0 after STARTTLS, so the context allows it (OpenSSL 3 needs
# security level 0 for TLS 1.0's signatures).
# usage: /usr/bin/python3 smtp_server.py <port> <cert.pem> <key.pem> <maildir> <user> <password>
import ssl, sys, time, warnings
from aiosmtpd.controller import Controller
from aiosmtpd.handlers import Mailbox
from aiosmtpd.smtp import AuthResult

port, cert, key, maildir, user, password = sys.argv[1:7]
warnings.simplefilter("ignore")
context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
context.minimum_version = ssl.TLSVersion.TLSv1
context.set_ciphers("DEFAULT:@SECLEVEL=0")
context.load_cert_chain(cert, key)
login = lambda server, session, envelope, mechanism, data: AuthResult(
    success=(data.login, data.password) == (user.encode(), password.encode()), handled=False)
Controller(Mailbox(maildir), hostname="127.0.0.1", port=int(port), tls_context=context,
           require_starttls=True, authenticator=login).start()
print("listening on 127.0.0.1:" + port, flush=True)
while True:
    time.sleep(3600)
