# Stand-in for InDesign Server: prints each RunScript call's scriptFile, answers errorNumber 0.
import sys
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, HTTPServer


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        print(ET.fromstring(self.rfile.read(int(self.headers['Content-Length']))).find('.//scriptFile').text, flush=True)
        self.send_response(200)
        self.end_headers()
        self.wfile.write(b'<s:Envelope xmlns:s="http://schemas.xmlsoap.org/soap/envelope/"><s:Body><i:RunScriptResponse'
                         b' xmlns:i="http://ns.adobe.com/InDesign/soap/"><errorNumber>0</errorNumber></i:RunScriptResponse></s:Body></s:Envelope>')


HTTPServer(('127.0.0.1', int((sys.argv + ['12345'])[1])), Handler).serve_forever()
