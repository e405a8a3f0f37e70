/*
 * Finds the top-left corner of the content in a raster image by visiting it one rectangle at a
 * time. It tracks, in image coordinates, the smallest row and the smallest column that hold a
 * pixel differing from the base class's offset value. Each ProcessRegion call scans one
 * rectangle's ARGB pixels and can only lower the stored edges. Regions that cannot lower either
 * edge are skipped. Finish sets both edges back to -1 so a new pass can start.
 */
using SelneNo;

    sealed class CropTrimmer : RasterVisitorBase
    {
        /// <summary>
        /// Smallest image row found so far that holds a non-matching pixel, or -1 before any is
        /// found; GetTopEdge returns it.
        /// </summary>
        int hasComponent = -1;

        /// <summary>
        /// Smallest image column found so far, or -1 before any is found; GetLeftEdge returns it.
        /// </summary>
        int componentIndex = -1;

        /// <summary>
        /// Initializes a new instance of the <see cref="CropTrimmer"/> class.
        /// </summary>
        /// <param name="sourceImage">The source image.</param>
        /// <param name="predefinedBorderColor">The predefined border color.</param>
        internal CropTrimmer(RasterImage sourceImage, int predefinedBorderColor)
            : base(sourceImage, predefinedBorderColor)
        {
        }

        /// <summary>
        /// Gets a value indicating whether the top-left edge has been found.
        /// </summary>
        internal override bool HasBounds
        {
            get
            {
                return (this.hasComponent != -1) && (this.componentIndex != -1);
            }
        }

        internal int GetTopEdge()
        {
            return this.hasComponent;
        }

        internal int GetLeftEdge()
        {
            return this.componentIndex;
        }

        /// <summary>
        /// Processes the specified rect.
        /// </summary>
        /// <param name="rect">The rect.</param>
        public override void ProcessRegion(Rectangle rect)
        {
            // A region that starts at or right of the left edge and at or below the top edge
            // cannot lower either minimum, so it is skipped before any pixels are loaded.
            if (this.HasBounds)
            {
                if ((rect.X >= this.componentIndex) && (rect.Y >= this.hasComponent))
                {
                    return;
                }
            }

            int xTop;
            int yLeft;
            int y;
            int x;
            int xLeft;
            int yTop;
            int width;
            int height;
            int[] pixels = this.image.LoadArgb32Pixels(rect);
            width = rect.Width;
            height = rect.Height;
            yTop = -1;
            xTop = -1;
            y = 0;
            // Here the region lies right of the left edge but starts above the top edge, so only
            // rows above the top can matter. With Y 10, Height 20 and top 15, Bottom is 30 and the
            // height drops by 15, leaving 5 rows.
            if ((this.HasBounds && (rect.X >= this.componentIndex) && (rect.Bottom > this.hasComponent)))
            {
                height -= rect.Bottom - this.hasComponent;
            }

            // The row-major scan stops at the first row with a non-matching pixel, and xTop is the
            // first such column in that row. It is not yet the leftmost column in the region.
            while (y < height)
            {
                for (x = 0; x < width; x++)
                {
                    if (pixels[x + (y * width)] != this.offset)
                    {
                        yTop = y;
                        xTop = x;
                        break;
                    }
                }

                if ((yTop != -1) || (xTop != -1))
                {
                    break;
                }

                y++;
            }

            if ((xTop == -1) || (yTop == -1))
            {
                if (yTop != xTop)
                {
                    throw new System.ArithmeticException(StringTable.GetString(1522711714));
                }
            }

            // The left scan below covers every row of the region from yTop down, not just the
            // trimmed rows.
            height = rect.Height;
            // A hit on the last row needs no left scan, because the row scan already searched that
            // row from column 0.
            if ((xTop != -1) && (yTop < (height - 1)))
            {
                if ((!this.HasBounds || (rect.X < this.componentIndex)))
                {
                    int refx = xTop + rect.X;
                    // The search is capped at the known left edge. With left 40, rect.X 30 and
                    // xTop 15, refx is 45 and xTop becomes 10.
                    if (this.HasBounds && (refx > this.componentIndex))
                    {
                        xTop -= refx - this.componentIndex;
                    }

                    // Columns left of xTop are searched from row yTop downward. The first hit
                    // moves xTop left, while yTop keeps the row found above.
                    bool isLeftBoundFound = false;
                    for (xLeft = 0; xLeft < xTop; ++xLeft)
                    {
                        for (yLeft = yTop; yLeft < height; ++yLeft)
                        {
                            if (pixels[xLeft + (yLeft * width)] != this.offset)
                            {
                                xTop = xLeft;
                                isLeftBoundFound = true;
                                break;
                            }
                        }

                        if (isLeftBoundFound)
                        {
                            break;
                        }
                    }
                }
            }

            if (xTop >= 0 && yTop >= 0)
            {
                int refy = yTop + rect.Y;
                if (this.hasComponent == -1 || this.hasComponent > refy)
                {
                    this.hasComponent = refy;
                }

                int refx = xTop + rect.X;
                if (this.componentIndex == -1 || this.componentIndex > refx)
                {
                    this.componentIndex = refx;
                }
            }
        }

        internal override void Finish()
        {
            this.hasComponent = -1;
            this.componentIndex = -1;
        }
    }
