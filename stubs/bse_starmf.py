#!/usr/bin/env python3
"""Stand-in for BSE StAR MF's order-cancel service, which is not to be had here.
POST form fields OrderNo and ClientCode; answers "SUCCESS|<text>" or "FAILED|<text>".
It keeps the orders it has cancelled (in memory) and refuses a second cancel of the same order.
Usage: bse_starmf.py PORT (listens on 127.0.0.1 only)."""
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs

cancelled = set()


class CancelHandler(BaseHTTPRequestHandler):
    def do_POST(self):
        form = parse_qs(self.rfile.read(int(self.headers.get("Content-Length", 0))).decode())
        order_no = form.get("OrderNo", [""])[0].strip()
        client_code = form.get("ClientCode", [""])[0].strip()
        if not order_no or not client_code:
            reply = "FAILED|BSE: order number and client code are required."
        elif order_no in cancelled:
            reply = "FAILED|BSE: order " + order_no + " is already cancelled."
        else:
            cancelled.add(order_no)
            reply = "SUCCESS|BSE: order " + order_no + " cancelled."
        body = reply.encode()
        self.send_response(200)
        self.send_header("Content-Type", "text/plain")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == "__main__":
    ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), CancelHandler).serve_forever()
