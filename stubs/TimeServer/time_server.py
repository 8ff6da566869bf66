#!/usr/bin/env python3
"""Stand-in for the web servers the game asks the time (http://www.google.com, www.apple.com,
www.microsoft.com: TimeController, FUUtilityManager, ClockManager read the Date header of their
answer). Every request, GET or HEAD, to any path, also a proxy request with an absolute URI, is
answered 200 with the current Date header. A POST (from the host, while the app waits in the
background) sets how many seconds the clock runs ahead of the machine's: its body, a number.

Run: python3 stubs/TimeServer/time_server.py [port]   (default 8731, listens on 127.0.0.1)
and start the game or the tests with http_proxy=http://127.0.0.1:<port>.
Standard library only.
"""
import sys
import time
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

DEFAULT_PORT = 8731


class TimeHandler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"
    server_version = "TimeServer"
    ahead = 0.0

    def date_time_string(self, timestamp=None):
        return super().date_time_string(time.time() + TimeHandler.ahead)

    def version_string(self):
        return self.server_version

    def answer(self, with_body):
        body = b"OK\n"
        # send_response adds the Date header (the clock's time, GMT, RFC 1123).
        self.send_response(200)
        self.send_header("Content-Type", "text/plain")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        if with_body:
            self.wfile.write(body)

    def do_GET(self):
        self.answer(True)

    def do_HEAD(self):
        self.answer(False)

    def do_POST(self):
        length = int(self.headers.get("Content-Length") or 0)
        TimeHandler.ahead = float(self.rfile.read(length) or 0)
        self.answer(True)

    def log_message(self, format, *args):
        sys.stderr.write("[TimeServer] %s %s\n" % (self.address_string(), format % args))


def main():
    port = int(sys.argv[1]) if len(sys.argv) > 1 else DEFAULT_PORT
    server = ThreadingHTTPServer(("127.0.0.1", port), TimeHandler)
    server.daemon_threads = True
    print("[TimeServer] listening on 127.0.0.1:%d" % port, flush=True)
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        pass
    finally:
        server.server_close()


if __name__ == "__main__":
    main()
