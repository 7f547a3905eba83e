#!/usr/bin/env python3
"""Writes the SoundEffect assets the game loads (audio/galratectimerwarning, audio/flamethrowerbg) as .xnb files
holding 0.1 s of silent 16-bit mono PCM, the blank placeholder for sounds that are missing.
Usage: python3 tools/sfx.py <outdir>"""
import os
import struct
import sys

from mgfx import i32, xnb

READER = "Microsoft.Xna.Framework.Content.SoundEffectReader, MonoGame.Framework"
RATE = 22050
SILENCE = bytes(RATE // 10 * 2)

if __name__ == "__main__":
    if len(sys.argv) != 2:
        sys.exit(__doc__)
    header = struct.pack("<HHIIHHH", 1, 1, RATE, RATE * 2, 2, 16, 0)  # WAVEFORMATEX
    blob = i32(len(header)) + header + i32(len(SILENCE)) + SILENCE + i32(0, len(SILENCE), 100)
    os.makedirs(sys.argv[1], exist_ok=True)
    for name in ["galratectimerwarning", "flamethrowerbg"]:
        with open(os.path.join(sys.argv[1], name + ".xnb"), "wb") as out:
            out.write(xnb(blob, READER))
