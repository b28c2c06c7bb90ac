#!/usr/bin/env python3
"""Stands in for the SYSARA update server (UpdateService.CheckForUpdatesAsync, SYSARA_UPDATE_URL).

GET /api/version.json -> the version.json file beside this script; anything else -> 404.
Usage: python3 update_server.py [PORT]   (0 or none: a free port); prints the port, then serves on 127.0.0.1.
"""
import os
from http.server import BaseHTTPRequestHandler
from serve import reply, serve

VERSION_FILE = os.path.join(os.path.dirname(os.path.abspath(__file__)), "version.json")


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        if self.path != "/api/version.json":
            return self.send_error(404)
        with open(VERSION_FILE, "rb") as f:
            reply(self, f.read())


serve(Handler)
