#!/usr/bin/env python3
"""Packs the GLSL pixel shaders in content-src/effects (<asset>.frag) into the .xnb effects MonoGame 3.8.3
DesktopGL loads: an XNB holding an EffectReader object, which is an MGFX (version 10, OpenGL profile) effect
with one technique, one pass and no vertex shader, so SpriteBatch keeps its own vertex shader.
The GLSL follows mgfxc's naming: varyings vFrontColor/vTexCoord0, samplers ps_s<slot>, constants in
`uniform vec4 ps_uniforms_vec4[n]`. Each `#define <Parameter> ps_uniforms_vec4[r].x|xy|xyz|xyzw` line becomes a
float parameter at register r. A `uniform sampler2D` becomes a texture parameter that EffectPass.Apply binds;
one declared `layout(binding = n)` is left out so the texture the game puts in GraphicsDevice.Textures[n] stays.
Usage: python3 tools/mgfx.py <outdir>"""
import os
import re
import struct
import sys

SRC = os.path.join(os.path.dirname(os.path.abspath(__file__)), "..", "content-src", "effects")
READER = "Microsoft.Xna.Framework.Content.EffectReader, MonoGame.Framework"


def i32(*values):
    return struct.pack("<%di" % len(values), *values)


def varint(n):
    out = b""
    while n >= 0x80:
        out += bytes([n & 0x7F | 0x80])
        n >>= 7
    return out + bytes([n])


def string(s):
    data = s.encode()
    return varint(len(data)) + data


def mg_hash(data):
    """MonoGame.Framework.Utilities.Hash.ComputeHash (modified FNV) on C# int arithmetic."""
    signed = lambda v: v - (1 << 32) if v & 0x80000000 else v
    h = 2166136261
    for b in data:
        h = (h ^ b) * 16777619 & 0xFFFFFFFF
    for add, shift in ((True, 13), (False, 7), (True, 3), (False, 17), (True, 5)):
        h = (h + (h << shift) if add else h ^ signed(h) >> shift) & 0xFFFFFFFF
    return signed(h)


def parameter(cls, typ, name, columns, data=b""):
    """EffectParameter record: class (0 scalar, 1 vector, 3 object), type (3 single, 7 texture2D), name,
    semantic, annotations, rows, columns, elements, struct members, default value."""
    rows = 1 if columns else 0
    return bytes([cls, typ]) + string(name) + string("") + i32(0) + bytes([rows, columns]) + i32(0, 0) + data


def mgfx(name, glsl):
    params = []
    cbuffers = b""
    registers = re.search(r"^uniform vec4 ps_uniforms_vec4\[(\d+)\];", glsl, re.M)
    if registers:
        entries = b""
        for m in re.finditer(r"^#define (\w+) ps_uniforms_vec4\[(\d+)\]\.([xyzw]+)\s*$", glsl, re.M):
            columns = len(m.group(3))
            entries += i32(len(params)) + struct.pack("<H", int(m.group(2)) * 16)
            params.append(parameter(0 if columns == 1 else 1, 3, m.group(1), columns, bytes(4 * columns)))
        cbuffers = string("ps_uniforms_vec4") + struct.pack("<h", int(registers.group(1)) * 16)
        cbuffers += i32(len(params)) + entries
    samplers = re.findall(r"^uniform sampler2D (ps_s(\d+));", glsl, re.M)
    code = glsl.encode("ascii")
    shader = struct.pack("<?i", False, len(code)) + code + bytes([len(samplers)])
    for sampler, slot in samplers:
        # type 2D, texture slot, sampler slot, no sampler state, GLSL name, parameter index
        shader += bytes([0, int(slot), int(slot), 0]) + string(sampler) + bytes([len(params)])
        params.append(parameter(3, 7, sampler, 0))
    shader += (b"\x01\x00" if registers else b"\x00") + b"\x00"  # constant buffer indices, no attributes
    body = i32(1 if registers else 0) + cbuffers + i32(1) + shader + i32(len(params)) + b"".join(params)
    # one technique with one pass: no annotations, no vertex shader, pixel shader 0, no render states
    body += i32(1) + string(name) + i32(0, 1) + string("P0") + i32(0, -1, 0) + bytes(3)
    return b"MGFX" + bytes([10, 0]) + i32(mg_hash(body)) + body + b"MGFX"


def xnb(blob, reader=READER):
    """XNB v5 for DesktopGL, uncompressed: one type reader, no shared resources, the object (an effect by default)."""
    content = varint(1) + string(reader) + i32(0) + varint(0) + varint(1) + blob
    return b"XNBd" + bytes([5, 0]) + i32(10 + len(content)) + content


def main(outdir):
    for root, _, files in os.walk(SRC):
        for f in sorted(files):
            if not f.endswith(".frag"):
                continue
            asset = os.path.relpath(os.path.join(root, f[:-5]), SRC)
            with open(os.path.join(root, f)) as src:
                blob = mgfx(os.path.basename(asset), src.read())
                data = xnb(i32(len(blob)) + blob)
            path = os.path.join(outdir, asset + ".xnb")
            os.makedirs(os.path.dirname(path), exist_ok=True)
            with open(path, "wb") as out:
                out.write(data)


if __name__ == "__main__":
    if len(sys.argv) != 2:
        sys.exit(__doc__)
    main(sys.argv[1])
