# Plain stand-in for OpenAI's edits endpoint (POST /v1/edits), which ProducService.TestAudio calls
# and these machines cannot reach. It answers on 127.0.0.1 in the endpoint's shape; the "edit" is a
# plain split of the input into product, quantity and price triples, returned as JSON text.
import json
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer


class Edits(BaseHTTPRequestHandler):
    def do_POST(self):
        if self.path != "/v1/edits" or not self.headers.get("Authorization", "").startswith("Bearer "):
            self.send_error(404 if self.path != "/v1/edits" else 401)
            return
        request = json.loads(self.rfile.read(int(self.headers["Content-Length"])))
        words = request.get("input", "").split()
        items = [{"Producto": words[i], "Cantidad": words[i + 1], "Precio": words[i + 2]}
                 for i in range(0, len(words) - 2, 3)]
        body = json.dumps({"object": "edit", "choices": [{"text": json.dumps(items), "index": 0}]}).encode()
        self.send_response(200)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == "__main__":
    HTTPServer(("127.0.0.1", int(sys.argv[1])), Edits).serve_forever()
