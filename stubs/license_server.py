#!/usr/bin/env python3
"""Stands in for the SYSARA licence server (LicenseService, SYSARA_LICENSE_URL). It refuses every key.

POST /api/license/validate   {"key", "hwid"} -> {"valid": false, "reason": "License key not found: <key>"}
POST /api/license/bind-hwid  {"key", "hwid"} -> {"success": false, "message": "..."}
Usage: python3 license_server.py [PORT]   (0 or none: a free port); prints the port, then serves on 127.0.0.1.
"""
import json
from http.server import BaseHTTPRequestHandler
from serve import reply, serve


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        try:
            body = json.loads(self.rfile.read(int(self.headers.get("Content-Length") or 0)))
            key, hwid = body.get("key", ""), body.get("hwid", "")
        except (ValueError, AttributeError):
            key = hwid = ""
        if self.path == "/api/license/validate":
            answer = {"valid": False, "reason": f"License key not found: {key}"}
        elif self.path == "/api/license/bind-hwid":
            answer = {"success": False, "message": f"Key {key} cannot be bound to device {hwid}."}
        else:
            return self.send_error(404)
        reply(self, json.dumps(answer).encode())


serve(Handler)
