#!/usr/bin/env python3
"""Stands in for the SYSARA update server (UpdateService.CheckForUpdatesAsync, SYSARA_UPDATE_URL).

GET /api/version.json -> the version.json file beside this script; anything else -> 404.
Usage: python3 update_server.py [PORT]   (0 or none: a free port); prints the port, then serves on 127.0.0.1.
"""
import os, sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

VERSION_FILE = os.path.join(os.path.dirname(os.path.abspath(__file__)), "version.json")


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        if self.path != "/api/version.json":
            return self.send_error(404)
        with open(VERSION_FILE, "rb") as f:
            data = f.read()
        self.send_response(200)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


server = ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 0), Handler)
print(server.server_address[1], flush=True)
server.serve_forever()
