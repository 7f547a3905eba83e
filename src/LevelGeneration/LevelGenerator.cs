/*
 * Builds the segment list for a level on a SpaceRenderer and sets its background, starting scroll
 * offset and music. The static generateLevel picks a concrete subclass by level number and keeps
 * it across calls. It appends segments in a fixed order: an empty segment, a finish-line segment,
 * the subclass's generated segments, then another empty segment. Subclasses supply the segment
 * count, the pool size, each segment's contents and an optional placement rule. The base class
 * picks a random order of distinct pool indexes and passes each one to makeSegment.
 */
using SpaceTennis.Misc;
using SpaceTennis.FieldOfView;
using SpaceTennis.LevelBackgrounds;
using SpaceTennis.LevelObjects;

namespace SpaceTennis.LevelGeneration
{
    public abstract class LevelGenerator
    {
        public const int MAX_LEVELS = 8;
        public const int TRIAL_END_LEVEL = 3;

        /// <summary>
        /// Remembers the last level number, so a repeated request reuses the cached levelGenerator
        /// instance instead of building a new one.
        /// </summary>
        static int previousLevelNumber = -1;
        static LevelGenerator levelGenerator;

        public static void generateLevel(SpaceRenderer renderer, int levelNumber)
        {            
            // "empty" level for the help background
            if (levelNumber == -1)
            {
                addEmptySegment(renderer);
                renderer.setBackgroundRenderer(new HelpBackground());
                FieldOfViewHandler.setLevelPixelScroll(0);
                FieldOfViewHandler.setBGMusic(FieldOfViewHandler.Song.NONE);
                return;
            }

            // -10 selects the intro screen: the same single empty segment as the help case, but
            // with the intro background and music.
            if (levelNumber == -10)
            {
                addEmptySegment(renderer);
                renderer.setBackgroundRenderer(new IntroBackground());
                FieldOfViewHandler.setLevelPixelScroll(0);
                FieldOfViewHandler.setBGMusic(FieldOfViewHandler.Song.HORIZON);
                return;
            }

            // Segments are appended in order, so these two come before the generated ones;
            // getInitialLevelPixelOffset counts them.
            addEmptySegment(renderer);
            addFinishLine(renderer);

            if (previousLevelNumber != levelNumber)
            {
                previousLevelNumber = levelNumber;
                // Only numbers 0 to 7 are mapped here; any other number leaves the cached
                // levelGenerator unchanged.
                switch (levelNumber)
                {
                    case 0: levelGenerator = new SpaceLevel(); break;
                    case 1: levelGenerator = new WormholeLevel(); break;
                    case 2: levelGenerator = new LavaLevel(); break;
                    case 3: levelGenerator = new DayNightLevel(); break;
                    case 4: levelGenerator = new NeonLevel(); break;
                    case 5: levelGenerator = new GearsLevel(); break;
                    case 6: levelGenerator = new RetroLevel(); break;
                    case 7: levelGenerator = new Base51Level(); break;
                }
            }

            levelGenerator.generateLevel(renderer);
            addEmptySegment(renderer);
            renderer.setBackgroundRenderer(levelGenerator.makeBackground(renderer.shipOnLeftScreen()));
            FieldOfViewHandler.setLevelPixelScroll(levelGenerator.getInitialLevelPixelOffset());
            FieldOfViewHandler.setBGMusic(levelGenerator.getSong());
        }

        private static void addFinishLine(SpaceRenderer renderer)
        {
            SpaceRendererSegment segment = new SpaceRendererSegment(renderer);
            segment.addObjectToSegment(new FinishLine());
            renderer.addSegment(segment);
        }

        private static void addEmptySegment(SpaceRenderer renderer)
        {
            SpaceRendererSegment segment = new SpaceRendererSegment(renderer);
            renderer.addSegment(segment);
        }

        protected void generateLevel(SpaceRenderer renderer)
        {
            byte[] segmentIndexes = generateBytePermutation();

            for (int i = 0; i < segmentIndexes.Length; i++)
            {
                SpaceRendererSegment segment = new SpaceRendererSegment(renderer);
                // A CPU-controlled renderer still gets every segment, so the level keeps its
                // length, but makeSegment is skipped and the segments hold no objects.
                if (renderer.getController() != SpaceRendererControls.CPU)
                {
                    makeSegment(segment, segmentIndexes[i], renderer.shipOnLeftScreen());
                }
                renderer.addSegment(segment);
            }
        }

        /// <summary>
        /// Returns getSegmentsToGenerate distinct indexes in [0, getAvailableSegmentsCount), filled
        /// from the last slot down to slot 0. A random candidate is rejected if
        /// isSegmentAllowedHere refuses it or a higher slot already holds it. Because values must
        /// be distinct, the segment count must not exceed the pool size for the loop to end.
        /// </summary>
        private byte[] generateBytePermutation()
        {
            int numSegments = getSegmentsToGenerate();
            int availableSegments = getAvailableSegmentsCount();
            byte[] segmentIndexes = new byte[numSegments];
            for (int usedSegments = segmentIndexes.Length - 1; usedSegments >= 0; usedSegments--)
            {
                byte proposedByte;
                int retryAttempts = 0;

                bool isBadPermutation = true;
                while (isBadPermutation)
                {
                    proposedByte = (byte)StaticUtilities.getRNG().Next(availableSegments);
                    segmentIndexes[usedSegments] = (byte)proposedByte;
                    isBadPermutation = false;
                    // After 41 rejections for one slot, the deterministic search replaces the
                    // random value; isBadPermutation is already false, so continue ends the while
                    // loop for this slot.
                    if (retryAttempts > 40)
                    {
                        setFirstUniqueByte(ref segmentIndexes, proposedByte, usedSegments, availableSegments);
                        continue;
                    }

                    if (!isSegmentAllowedHere(ref segmentIndexes, usedSegments, proposedByte))
                    {
                        retryAttempts++;
                        isBadPermutation = true;
                        continue;
                    }
                    // Only slots above usedSegments have been chosen so far, so the duplicate
                    // check looks only there.
                    for (int i = segmentIndexes.Length - 1; i > usedSegments; i--)
                    {
                        if (segmentIndexes[i] == proposedByte)
                        {
                            retryAttempts++;
                            isBadPermutation = true;
                            break;
                        }
                    }
                }
            }

            return segmentIndexes;
        }

        /// <summary>
        /// Steps upward from the rejected value modulo the pool size, never retrying the value
        /// itself, until a value passes isSegmentAllowedHere and is unused in higher slots.
        /// Example: with a pool of 5, failedByte 4 and higher slots holding 0 and 2, it tries 0
        /// (used), then 1, and stores 1 if allowed.
        /// </summary>
        private void setFirstUniqueByte(ref byte[] segmentIndexes, byte failedByte, int index, int availableSegments)
        {
            bool isBadPermutation = true;
            while (isBadPermutation)
            {
                isBadPermutation = false;
                failedByte = (byte)((failedByte + 1) % availableSegments);
                if (!isSegmentAllowedHere(ref segmentIndexes, index, failedByte))
                {
                    isBadPermutation = true;
                    continue;
                }
                for (int i = segmentIndexes.Length - 1; i > index; i--)
                {
                    if (segmentIndexes[i] == failedByte)
                    {
                        isBadPermutation = true;
                        break;
                    }
                }
            }
            segmentIndexes[index] = failedByte;
        }

        protected abstract int getAvailableSegmentsCount();
        protected abstract int getSegmentsToGenerate();
        protected abstract BackgroundRenderer makeBackground(bool isOnLeft);
        protected abstract void makeSegment(SpaceRendererSegment segment, int segmentIndex, bool isOnLeft);
        protected abstract FieldOfViewHandler.Song getSong();

        protected virtual int getInitialLevelPixelOffset()
        {
            // Counts the generated segments plus the two placed before them at 620 each, plus 20;
            // e.g. 10 generated segments give 12 * 620 + 20 = 7460.
            return (((getSegmentsToGenerate() + 2) * 620)) + 20;
        }

        /// <summary>
        /// Placement hook whose default accepts everything. When it is called, only indexes above
        /// segmentIndex are chosen, so an override can compare against the next segment in the
        /// level at segmentIndex + 1.
        /// </summary>
        protected virtual bool isSegmentAllowedHere(ref byte[] segmentArray, int segmentIndex, byte proposedSegment)
        {
            return true;
        }
    }
}
