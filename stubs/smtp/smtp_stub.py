# Stand-in for the outside SMTP server (production: smtp.office365.com) that MailService talks to.
# Listens on 127.0.0.1, offers STARTTLS with the localhost certificate that stubs/setup.sh makes and
# trusts, checks the one login it is given, and saves each accepted message as an .eml file.
import argparse
import os
import ssl
import threading
import time

from aiosmtpd.controller import Controller
from aiosmtpd.smtp import AuthResult


class SaveToFolder:
    def __init__(self, folder):
        self.folder = folder

    async def handle_DATA(self, server, session, envelope):
        name = f"{time.time_ns()}-{threading.get_ident()}.eml"
        with open(os.path.join(self.folder, name), "wb") as message:
            message.write(envelope.original_content)
        return "250 Message accepted for delivery"


class OneLogin:
    def __init__(self, user, password):
        self.user, self.password = user.encode(), password.encode()

    def __call__(self, server, session, envelope, mechanism, auth_data):
        return AuthResult(success=(auth_data.login, auth_data.password) == (self.user, self.password))


def main():
    parser = argparse.ArgumentParser()
    for option in ("--port", "--folder", "--cert", "--key", "--user", "--password"):
        parser.add_argument(option, required=True)
    args = parser.parse_args()
    os.makedirs(args.folder, exist_ok=True)
    tls = ssl.create_default_context(ssl.Purpose.CLIENT_AUTH)
    tls.load_cert_chain(args.cert, args.key)
    controller = Controller(SaveToFolder(args.folder), hostname="127.0.0.1", port=int(args.port),
                            tls_context=tls, require_starttls=True,
                            authenticator=OneLogin(args.user, args.password), auth_require_tls=True)
    controller.start()
    threading.Event().wait()


if __name__ == "__main__":
    main()
