#!/usr/bin/env python3
# Stand-in effects: writes Sweet33/Content/Effects/<name>.mgfx for the seven compiled shaders
# that the game loads and that are missing (MonoGame's effect compiler needs Windows).
# Each is an MGFX effect with no shader of its own: it declares only the parameters the code
# sets and one technique of one pass, so SetValue and Apply() work and SpriteBatch's own
# shader draws the picture. Run it from the project root: python3 stubs/write_effects.py
import os
import struct
import zlib

EFFECTS = {
    "Additive_Lighting": [("lightMask", "texture")],
    "Spotlight": [("centerX", "float"), ("centerY", "float")],
    "Flip_Horizontal": [],
    "Flip_Vertical": [],
    "Shake_Circle": [("frequency", "float"), ("amplitude", "float")],
    "Trippy": [("amplitude", "float")],
    "Screen_Flash": [("rChange", "float"), ("gChange", "float"), ("bChange", "float")],
}


def string(text):
    # .NET BinaryWriter string: 7-bit encoded length, then UTF-8 bytes
    data = text.encode("utf-8")
    length, prefix = len(data), b""
    while length >= 0x80:
        prefix += bytes([(length & 0x7F) | 0x80])
        length >>= 7
    return prefix + bytes([length]) + data


def int32(value):
    return struct.pack("<i", value)


def effect(name, parameters):
    # MonoGame caches loaded effects by the header's key: each effect needs its own
    key = struct.unpack("<i", struct.pack("<I", zlib.crc32(name.encode("utf-8"))))[0]
    out = b"MGFX" + bytes([10, 0]) + int32(key) + int32(0) + int32(0)
    out += int32(len(parameters))
    for name, kind in parameters:
        scalar = kind == "float"
        out += bytes([0 if scalar else 3, 3 if scalar else 7])
        out += string(name) + string("") + int32(0)
        out += bytes([1, 1] if scalar else [0, 0]) + int32(0) + int32(0)
        if scalar:
            out += struct.pack("<f", 0.0)
    out += int32(1) + string("Technique1") + int32(0)
    out += int32(1) + string("Pass1") + int32(0) + int32(-1) + int32(-1) + bytes([0, 0, 0])
    return out + b"MGFX"


if __name__ == "__main__":
    folder = os.path.join("Sweet33", "Content", "Effects")
    os.makedirs(folder, exist_ok=True)
    for name, parameters in EFFECTS.items():
        with open(os.path.join(folder, name + ".mgfx"), "wb") as f:
            f.write(effect(name, parameters))
