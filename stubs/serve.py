"""Shared by the stubs/ servers: answer with a body, and serve on 127.0.0.1 (port from argv, 0 or none: a free one)."""
import sys
from http.server import ThreadingHTTPServer


def reply(handler, data):
    handler.send_response(200)
    handler.send_header("Content-Type", "application/json")
    handler.send_header("Content-Length", str(len(data)))
    handler.end_headers()
    handler.wfile.write(data)


def serve(handler_class):
    server = ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 0), handler_class)
    print(server.server_address[1], flush=True)
    server.serve_forever()
