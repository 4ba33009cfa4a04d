#!/usr/bin/env python3
"""Stand-in for the phone list server, on 127.0.0.1: python3 phonelist_server.py PORT FILE.
FILE is a phone list JSON whose dataVersion is the server's version; it is read on each request.
A GET with dataVersion and clientType gets {"flag": 1, "ret": <FILE>} when the asked dataVersion
is at most the server's, else {"flag": 0}."""
import json
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs, urlparse


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        query = parse_qs(urlparse(self.path).query)
        if 'dataVersion' not in query or 'clientType' not in query:
            self.send_error(400, 'dataVersion and clientType are needed')
            return
        with open(sys.argv[2], encoding='utf-8') as file:
            phonelist = json.load(file)
        if int(query['dataVersion'][0]) <= phonelist['dataVersion']:
            answer = {'flag': 1, 'ret': phonelist}
        else:
            answer = {'flag': 0}
        body = json.dumps(answer, ensure_ascii=False).encode('utf-8')
        self.send_response(200)
        self.send_header('Content-Type', 'application/json; charset=utf-8')
        self.send_header('Content-Length', str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == '__main__':
    HTTPServer(('127.0.0.1', int(sys.argv[1])), Handler).serve_forever()
