/*
 * Counts how often each sound name has been requested since the last clear, allowing the first two
 * requests per name and refusing the rest. MusicHandler.Update clears it every frame, so the limit
 * is two plays per name per frame.
 */
using System.Collections.Generic;

namespace SpaceTennis.Audio
{
    public static class SfxHashtable
    {
        static int entriesCount = 0;
        static Dictionary<string, int> dict = new Dictionary<string, int>();

        public static void clear()
        {
            // entriesCount counts distinct names, so a frame with no requests skips the dictionary
            // clear.
            if (entriesCount == 0)
            {
                return;
            }

            dict.Clear();
            entriesCount = 0;
        }

        public static bool addAndCheckEntry(string sound)
        {
            if (!dict.ContainsKey(sound))
            {
                entriesCount++;
                dict.Add(sound, 1);
                return true;
            }
            else
            {
                int numEntries = dict[sound];
                if (numEntries < 2)
                {
                    dict[sound]++;
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
    }
}
