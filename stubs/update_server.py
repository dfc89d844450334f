#!/usr/bin/env python3
"""Stand-in for QuadeNo's update and licence server (not the real service).

Serves HTTP on 127.0.0.1:PORT. QuadeNo's fixed server URLs reach it through
http_proxy=http://127.0.0.1:PORT, so request targets may be absolute URLs.

POST (any path) with the form field xml= answers the request XML by its service:
  1/2  update/message check: the catalog's entries for the requested products and versions
  3/4  update/message request: the whole entry asked for
  5    download request: where to download the entry's file, its size and parts
  7    licence check: always refused
GET serves the catalog's files; NAME.01, NAME.02 ... are the parts of a divided download.
The answers come from catalog.json beside this file.

    python3 stubs/update_server.py PORT
"""
import base64
import html
import json
import math
import os
import sys
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit

HERE = os.path.dirname(os.path.abspath(__file__))


def load_catalog():
    with open(os.path.join(HERE, "catalog.json"), encoding="utf-8") as f:
        return json.load(f)


def url_path(url):
    return urlsplit(url).path


def file_bytes(relative):
    with open(os.path.join(HERE, relative), "rb") as f:
        return f.read()


def file_size_kb(entry):
    try:
        return math.ceil(os.path.getsize(os.path.join(HERE, entry["download"]["file"])) / 1024)
    except OSError:
        return 0


def response(service, status="success"):
    root = ET.Element("response", service=str(service))
    ET.SubElement(root, "result", status=status).text = "OK" if status == "success" else "NG"
    return root


def add_servicedata(root, entry, product_id, version):
    data = ET.SubElement(root, "servicedata")
    for name in ("id", "title", "level", "date", "status", "priority"):
        data.set(name, str(entry[name]))
    ET.SubElement(data, "product", id=product_id, version=version, name=entry["name"])
    return data


def applies(entry, product_id, version):
    return (entry["product"].casefold() == product_id.casefold()
            and (not entry["versions"] or version in entry["versions"]))


def check(catalog, request, service):
    root = response(service)
    test_mode = request.get("mode", "") == "test"
    for product in request.iter("product"):
        product_id, version = product.get("id", ""), product.get("version", "")
        for entry in catalog["servicedata"]:
            if entry["service"] != service or (entry.get("test") and not test_mode):
                continue
            if not applies(entry, product_id, version):
                continue
            data = add_servicedata(root, entry, product_id, version)
            conditions = ET.SubElement(data, "conditions")
            for condition in entry.get("conditions", []):
                element = ET.SubElement(conditions, "condition")
                element.set("rule", str(condition["rule"]))  # the client reads rule first
                for name, value in condition.items():
                    if name != "rule":
                        element.set(name, str(value))
    return root


def find(catalog, request, service):
    data = request.find("servicedata")
    product = data.find("product") if data is not None else None
    if product is None:
        return None, None
    for entry in catalog["servicedata"]:
        if (entry["id"] == data.get("id") and entry["service"] == service
                and applies(entry, product.get("id", ""), product.get("version", ""))):
            return entry, product
    return None, None


def details(catalog, request, service):
    entry, product = find(catalog, request, service - 2)
    if entry is None:
        return response(service, "error")
    root = response(service)
    data = add_servicedata(root, entry, product.get("id"), product.get("version"))
    ET.SubElement(data, "description").text = html.escape(entry["description"])
    if "download" in entry:
        ET.SubElement(data, "download", url=entry["download"]["url"], size=str(file_size_kb(entry)))
    if "desc_url" in entry:
        ET.SubElement(data, "desc_url", url=entry["desc_url"])
    if "desc_install" in entry:
        ET.SubElement(data, "desc_install").text = html.escape(entry["desc_install"])
    if "htmlpage" in entry:
        ET.SubElement(data, "htmlpage", url=entry["htmlpage"])
    return root


def download(catalog, request):
    for service in (1, 2):
        entry, product = find(catalog, request, service)
        if entry is not None and "download" in entry:
            break
    else:
        return response(5, "error")
    root = response(5)
    data = add_servicedata(root, entry, product.get("id"), product.get("version"))
    ET.SubElement(data, "download", url=entry["download"]["url"], size=str(file_size_kb(entry)),
                  divided=str(entry["download"].get("divided", 1)))
    return root


def answer(catalog, text):
    request = ET.fromstring(text.encode("utf-8"))
    service = int(request.get("service", "0"))
    if service in (1, 2):
        return check(catalog, request, service)
    if service in (3, 4):
        return details(catalog, request, service)
    if service == 5:
        return download(catalog, request)
    if service == 7:
        return response(7, base64.b64encode(b"refused").decode("ascii"))
    return response(service, "error")


def get_file(catalog, path):
    if path in catalog["files"]:
        return file_bytes(catalog["files"][path])
    for entry in catalog["servicedata"]:
        if "download" not in entry:
            continue
        whole = url_path(entry["download"]["url"])
        divided = entry["download"].get("divided", 1)
        if path == whole:
            return file_bytes(entry["download"]["file"])
        for part in range(1, divided + 1):
            if divided > 1 and path == "%s.%02d" % (whole, part):
                data = file_bytes(entry["download"]["file"])
                size = math.ceil(len(data) / divided)
                return data[(part - 1) * size:part * size]
    return None


class Handler(BaseHTTPRequestHandler):
    def send(self, code, body, content_type):
        self.send_response(code)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_POST(self):
        length = int(self.headers.get("Content-Length", "0"))
        form = parse_qs(self.rfile.read(length).decode("ascii"))
        try:
            root = answer(load_catalog(), form.get("xml", [""])[0])
        except ET.ParseError:
            root = response(0, "error")
        body = b'<?xml version="1.0" encoding="utf-8"?>\n' + ET.tostring(root, encoding="utf-8", xml_declaration=False)
        self.send(200, body, "text/xml; charset=utf-8")

    def do_GET(self):
        try:
            data = get_file(load_catalog(), url_path(self.path))
        except OSError:
            data = None
        if data is None:
            self.send(404, b"not found", "text/plain")
        else:
            content_type = "text/html; charset=utf-8" if self.path.endswith(".html") else "application/octet-stream"
            self.send(200, data, content_type)


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8080
    server = ThreadingHTTPServer(("127.0.0.1", port), Handler)
    print("update server stand-in on 127.0.0.1:%d" % port, flush=True)
    server.serve_forever()
