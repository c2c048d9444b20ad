/*
 * Computes screen rectangles for a row or column of equally sized GUI slots. Slot size is a
 * fraction of the screen, and the origin comes from two Coord values that count from the left/top
 * edge, or back from the right/bottom edge when negative. ProcessCachedVariables turns these
 * settings into pixel sizes, a per-slot step (xLoop/yLoop) and a base rect. ProcessLoopData then
 * places the first of n slots according to the alignment flags and stores that start under n.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace WelreNo
{
    [Serializable]
    public class GUIPlacer
    {
        public enum DIRECTION
        {
            Horizontal,
            Vertical,
        }
        /// <summary>
        /// The values are bit flags and are tested with masks, so they can be combined (for example
        /// Center with BottomRightToTopLeft). The default 0 sets no flag and places slots forward
        /// from the origin.
        /// </summary>
        public enum ALIGNMENT
        {
            Center = 1,
            TopLeftToBottomRight = 2,
            BottomRightToTopLeft = 4,
        }
        public enum PREVIEW_SIZE
        {
            AUTO,
            FORCE,
        }
        [Serializable]
        public class Coord
        {
            public enum PLACEMENT
            {
                Fixed,
                Relative,
            }

            /// <summary>
            /// Fixed means value is in pixels; Relative means value is a fraction of the screen
            /// dimension.
            /// </summary>
            public PLACEMENT placement;

            [Range(-8096f, 8096f)]
            public float value;
            /// <summary>
            /// Negative values count back from max. With max 800: Fixed 50 gives 50 and Fixed -50
            /// gives 750; Relative 0.25 gives 200 and Relative -0.25 gives 800 - 200 = 600.
            /// </summary>
            public float GetRealValue(float max)
            {
                if (this.placement == PLACEMENT.Fixed)
                {
                    if (this.value < 0)
                        return max + this.value;
                    return this.value;
                }
                else
                {
                    if (this.value < 0f)
                        return max + max * value;
                    return this.value * max;
                }
            }
        }

        /**
        * Result Datas
        */
        public Rect rect { get; private set; }
        /// <summary>
        /// Offset from one slot to the next: slot size plus spacing along the chosen direction,
        /// zero on the other axis, and negated for BottomRightToTopLeft.
        /// </summary>
        public float xLoop { get; private set; }
        public float yLoop { get; private set; }

        public float absoluteWidth { get; private set; }
        public float absoluteHeight { get; private set; }

        /**
        * Inputs Parameters
        */
        [Range(0f, 1f)] public float width = 0.1f;
        /// <summary>
        /// Both size fields are fractions of the screen size; spacing is added in pixels.
        /// </summary>
        [Range(0f, 1f)] public float height = 0.1f;

        public DIRECTION direction = DIRECTION.Horizontal;

        public ALIGNMENT alignment = 0;

        [Range(0f, 1024f)]
        public float spacing = 0f;

        public Coord x = new Coord();
        public Coord y = new Coord();

        /**
        * Utility
        */
        private List<Data> cachedData;
        /// <summary>
        /// Screen size captured at the last ProcessCachedVariables call.
        /// </summary>
        private float lastScreenWidth;
        private float lastScreenHeight;

        public GUIPlacer(string n)
        {
        }

        public class Data
        {
            /// <summary>
            /// Loop count this entry was computed for, with the resulting start position.
            /// </summary>
            public int n;
            public float x, y;
            public Data(int n, float x, float y)
            {
                this.n = n;
                this.x = x;
                this.y = y;
            }
        }
        /// <summary>
        /// Writes the slot size and the start position of the first of n slots into outputRect.
        /// With width 100, spacing 10 and n 3 centred, the row spans 3 * 110 - 10 = 320 pixels, so
        /// x is moved left by 160.
        /// </summary>
        public void ProcessLoopData(int n, ref Rect outputRect)
        {
            // Rebuilds the derived values and creates cachedData, which the lookup below needs to
            // be non-null.
            this.ProcessCachedVariables();
            if (this.lastScreenWidth != Screen.width || this.lastScreenHeight != Screen.height)
                this.ProcessCachedVariables();

            int i = 0;
            outputRect.width = this.rect.width;
            outputRect.height = this.rect.height;
            for (; i < this.cachedData.Count; ++i)
            {
                // Cached avaialble
                if (this.cachedData[i].n == n)
                {
                    // A stored start for the same n is returned without recomputing.
                    outputRect.x = this.cachedData[i].x;
                    outputRect.y = this.cachedData[i].y;
                    return;
                }
            }
            // Process
            outputRect.x = this.rect.x;
            outputRect.y = this.rect.y;

            // Special case for center
            if ((this.alignment & ALIGNMENT.Center) == ALIGNMENT.Center)
            {
                // Centred and reversed, xLoop is negative. With width 100, spacing 10 and n 3:
                // xLoop = -110, and x += (330 - 10) * 0.5 + 10 - 110 = 60. Stepping by -110 gives
                // slots starting at +60, -50 and -160, which cover -160..160 around the origin.
                if ((this.alignment & GUIPlacer.ALIGNMENT.BottomRightToTopLeft) == GUIPlacer.ALIGNMENT.BottomRightToTopLeft)
                {
                    if (this.xLoop != 0f)
                        outputRect.x += (-this.xLoop * n - this.spacing) * 0.5f + this.spacing + this.xLoop;
                    if (this.yLoop != 0f)
                        outputRect.y += (-this.yLoop * n - this.spacing) * 0.5f + this.spacing + this.yLoop;
                }
                else
                {
                    // Centred forward: move back by half the row span, which is n steps minus the
                    // trailing spacing.
                    if (this.xLoop != 0f)
                        outputRect.x -= (this.xLoop * n - this.spacing) * 0.5f;
                    if (this.yLoop != 0f)
                        outputRect.y -= (this.yLoop * n - this.spacing) * 0.5f;
                }
            }
            else
            {
                // Reverse position
                if ((this.alignment & GUIPlacer.ALIGNMENT.BottomRightToTopLeft) == GUIPlacer.ALIGNMENT.BottomRightToTopLeft)
                {
                    // Reversed, the first slot starts at origin + xLoop + spacing = origin -
                    // width, so its far edge sits on the origin and the following slots grow
                    // toward the top-left.
                    if (this.xLoop != 0f)
                        outputRect.x += this.xLoop + this.spacing;
                    if (this.yLoop != 0f)
                        outputRect.y += this.yLoop + this.spacing;
                }
            }

            this.cachedData.Add(new Data(n, outputRect.x, outputRect.y));
        }

        /// <summary>
        /// With width 0.1 on a 1000-pixel screen, absoluteWidth is 100; a horizontal placer with
        /// spacing 10 then steps 110 along x and 0 along y.
        /// </summary>
        public void ProcessCachedVariables()
        {
            Vector2 screenSize = new Vector2(Screen.width, Screen.height);
            this.lastScreenWidth = screenSize.x;
            this.lastScreenHeight = screenSize.y;

            this.absoluteWidth = this.width * screenSize.x;
            this.absoluteHeight = this.height * screenSize.y;

            if (this.direction == DIRECTION.Horizontal)
            {
                this.xLoop = this.absoluteWidth + this.spacing;
                this.yLoop = 0;

            }
            else
            {
                this.xLoop = 0;
                this.yLoop = this.absoluteHeight + this.spacing;
            }

            // Reverse position
            if ((this.alignment & GUIPlacer.ALIGNMENT.BottomRightToTopLeft) == GUIPlacer.ALIGNMENT.BottomRightToTopLeft)
            {
                this.xLoop = -this.xLoop;
                this.yLoop = -this.yLoop;

            }

            // The base rect starts at the resolved Coord position and has the slot size; the cache
            // is reset because stored starts depend on these values.
            this.rect = new Rect(x.GetRealValue(screenSize.x), y.GetRealValue(screenSize.y), absoluteWidth, absoluteHeight);
            this.cachedData = new List<Data>();
        }
    }
}
