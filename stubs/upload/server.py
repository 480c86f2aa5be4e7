#!/usr/bin/env python3
"""Stand-in for the web service that PageUploader sends the document to.

Usage: server.py PORT [FOLDER]. Listens on 127.0.0.1:PORT at /upload. A piece (kind=1) is kept
under its token and number; the closing call (kind=2, count=N) joins pieces 1 to N of the token
in order, writes the joined text to FOLDER/TOKEN.txt and answers with that path. A missing piece,
an unknown kind or another path is answered with an error.
"""
import os
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlparse

pieces = {}


class Upload(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def answer(self, status, text):
        body = text.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_POST(self):
        url = urlparse(self.path)
        query = {key: values[0] for key, values in parse_qs(url.query).items()}
        body = self.rfile.read(int(self.headers.get("Content-Length", 0))).decode("utf-8")
        token, kind = query.get("token", ""), query.get("kind")
        if url.path != "/upload" or not token:
            self.answer(404, "no such upload")
        elif kind == "1" and query.get("number", "").isdigit():
            pieces.setdefault(token, {})[int(query["number"])] = body
            self.answer(200, "piece %s kept" % query["number"])
        elif kind == "2" and query.get("count", "").isdigit():
            kept = pieces.pop(token, {})
            missing = [n for n in range(1, int(query["count"]) + 1) if n not in kept]
            if missing:
                self.answer(400, "piece %d of %s is missing" % (missing[0], query["count"]))
                return
            path = os.path.join(folder, token + ".txt")
            with open(path, "w", encoding="utf-8") as joined:
                joined.write("".join(kept[n] for n in sorted(kept) if n <= int(query["count"])))
            self.answer(200, path)
        else:
            self.answer(400, "unknown call")


if __name__ == "__main__":
    folder = sys.argv[2] if len(sys.argv) > 2 else "."
    os.makedirs(folder, exist_ok=True)
    ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Upload).serve_forever()
