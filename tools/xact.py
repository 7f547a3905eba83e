#!/usr/bin/env python3
"""Writes the XACT files Audio/MusicHandler loads: XACTProject.xgs, Wave Bank.xwb, Streaming Wave Bank.xwb and
Sound Bank.xsb, in the binary layout MonoGame 3.8.3's AudioEngine, WaveBank and SoundBank read.
Every cue plays one short silent wave from the in-memory bank (DesktopGL cannot stream XACT waves).
Usage: python3 tools/xact.py <outdir>"""
import os
import struct
import sys

# The set of cue names the code plays (playSoundEffect*, getCueSoundEffect, startBackgroundMusic callers).
MUSIC = ["music-titlescreen", "music-overworld", "levelbg-future-toys", "levelbg-canon", "levelbg-freeway"]
LOOPED = MUSIC + ["shield"]  # music, and the shield hum held until the shield drops
CUES = sorted(LOOPED + [
    "andmenuback", "andmenuhover", "andmenuselect", "awardment", "balloonpop", "bottlelaser", "brickbreak",
    "bullethellshot", "cannonshot", "dialogueclosestatic", "dialogueopenstatic", "electrobolt", "explosion",
    "fansound", "galratecbuzzer", "galratecshoot", "glasssmash", "healthdotpickup", "levelfinish-lose",
    "levelfinish-song", "levelfinish-win", "levelunlockglitter", "orcaintowater", "orcaoutofwater", "phonerotary",
    "piggybank", "pressstart", "retroattack", "retrobeamshot", "retrocoin", "retroexplode", "retrolaser",
    "rocketspikeballimpact", "scoreblip", "shipdamage", "shipexplosion", "sunimpact2", "swordclang",
    "toasterswitch", "worldmaptravel", "wormholechange"])

CATEGORIES = ["Global", "Default", "Music"]
RATE = 22050
SILENCE = bytes(RATE // 10 * 2)  # 0.1 s of 16-bit mono PCM
ZERO_DB = 0xB4  # XACT volume byte for 0 dB


def xgs():
    """Settings: the categories, the public global variable BGMusicPitch (0..1, starts at 1) and one RPC curve
    that lowers the pitch by up to an octave as BGMusicPitch goes from 1 to 0. Returns (bytes, curve offset)."""
    cats = b"".join(struct.pack("<BHHBHBB", 0xFF, 0, 0, 0, 0, ZERO_DB, 0x02) for _ in CATEGORIES)
    cat_names = b"".join(n.encode() + b"\0" for n in CATEGORIES)
    var = struct.pack("<Bfff", 0x01, 1.0, 0.0, 1.0)
    var_name = b"BGMusicPitch\0"
    rpc = struct.pack("<HBHffBffB", 0, 2, 1, 0.0, -1000.0, 0, 1.0, 0.0, 0)  # variable 0 drives pitch (cents)
    cats_off = 77
    names_off = cats_off + len(cats)
    var_off = names_off + len(cat_names)
    var_name_off = var_off + len(var)
    rpc_off = var_name_off + len(var_name)
    head = struct.pack("<IHHHIIBHHHHHHHIIIIIIIIIII", 0x46534758, 0, 42, 0, 0, 0, 1, len(CATEGORIES), 1, 0, 0, 1,
                       0, 0, cats_off, var_off, 0, 0, 0, 0, names_off, var_name_off, rpc_off, 0, 0)
    return head + cats + cat_names + var + var_name + rpc, rpc_off


def xwb(name, streaming):
    """A wave bank holding the silent wave as track 0."""
    align = 2048
    data_off = 52 + 96 + 24
    data_off += -data_off % align
    fmt = 0 | 1 << 2 | RATE << 5 | 2 << 23 | 1 << 31  # PCM, mono, rate, block align 2, 16-bit
    meta = struct.pack("<6I", len(SILENCE) // 2 << 4, fmt, 0, len(SILENCE), 0, 0)
    head = b"WBND" + struct.pack("<2i10I", 46, 44, 52, 96, 148, 24, 0, 0, 0, 0, data_off, len(SILENCE))
    bank = struct.pack("<2I64s6I", int(streaming), 1, name.encode(), 24, 0, align, 0, 0, 0)
    body = head + bank + meta
    return body + bytes(data_off - len(body)) + SILENCE


def xsb(rpc_off):
    """The sound bank: one simple cue per name, each on a complex sound whose one clip plays track 0 of
    "Wave Bank" once, or forever (loop count 255) for LOOPED cues; MUSIC sounds follow the BGMusicPitch curve."""
    bank_names = "Wave Bank".encode().ljust(64, b"\0")
    cue_names = b"".join(n.encode() + b"\0" for n in CUES)
    bank_off = 74
    names_off = bank_off + len(bank_names)
    cues_off = names_off + len(cue_names)
    sounds_off = cues_off + 5 * len(CUES)
    cues, sounds = b"", b""
    for name in CUES:
        music = name in MUSIC
        cues += struct.pack("<BI", 0, sounds_off + len(sounds))
        sound = struct.pack("<BHBhBHB", 0x01 | (0x02 if music else 0), 2 if music else 1, ZERO_DB, 0, 0, 0, 1)
        if music:
            sound += struct.pack("<HBI", 7, 1, rpc_off)
        clip_off = sounds_off + len(sounds) + len(sound) + 9
        sound += struct.pack("<BIHH", ZERO_DB, clip_off, 0, 0)
        loops = 255 if name in LOOPED else 0
        sound += struct.pack("<BIHBBHBBHH", 1, 1, 0, 0, 0, 0, 0, loops, 0, 0)  # one play-wave event at time 0
        sounds += sound
    head = struct.pack("<IHHHIIBHHHHBHHH10I", 0x4B424453, 0, 43, 0, 0, 0, 1, len(CUES), 0, 0, len(CUES), 1,
                       len(CUES), len(cue_names), 0, cues_off, 0, names_off, 0, 0, 0, bank_off, 0, 0, sounds_off)
    return head + bank_names + cue_names + cues + sounds


def main():
    out = sys.argv[1]
    os.makedirs(out, exist_ok=True)
    settings, rpc_off = xgs()
    files = {"XACTProject.xgs": settings, "Wave Bank.xwb": xwb("Wave Bank", False),
             "Streaming Wave Bank.xwb": xwb("Streaming Wave Bank", True), "Sound Bank.xsb": xsb(rpc_off)}
    for name, data in files.items():
        with open(os.path.join(out, name), "wb") as f:
            f.write(data)


if __name__ == "__main__":
    main()
