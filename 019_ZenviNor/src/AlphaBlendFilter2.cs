/*
 * Recolors a rectangle of packed ARGB pixels (alpha in the top byte, blue in the lowest) according
 * to the format and channel C of the stored color, then hands the result to the canvas through
 * Layout. The Single format blends each channel toward starting values of 255 for color and 0 for
 * alpha, weighted by C/255. The Spot format composites each pixel over white using its own alpha,
 * first scaling every channel by C/255 when C is below 255. A single index walks the pixels, so
 * imageData must hold at least Width × Height entries in row order.
 */
using ZenviNor;

    internal sealed class AlphaBlendFilter2 : IRegionFiller
    {
        private readonly RasterCanvas canvas;
        private readonly PackedColor4 color;

        public AlphaBlendFilter2(RasterCanvas canvas, PackedColor4 color)
        {
            this.canvas = canvas;
            this.color = color;
        }

        public void FillRegion(Rectangle sourceRectangle, int[] imageData, Point leftTopPixelShift, Point rightBottomPixelShift)
        {
            int[] newData = null;
            // Formats other than Single and Spot leave newData null, so nothing is written to the
            // canvas.
            switch (this.color.GetFormat())
            {
                case PackedColor4.ColorFormat.Single:
                    if (this.color.GetChannelC() == 255)
                    {
                        // At full strength the caller's own array is passed on, with no copy and
                        // no per-pixel work.
                        newData = imageData;
                    }
                    else
                    {
                        newData = new int[sourceRectangle.Width * sourceRectangle.Height];
                        // One weight serves every pixel; e.g. C = 51 gives 0.2, so each output
                        // channel is 20% source and 80% of its starting value.
                        float ratio = this.color.GetChannelC() / 255f;
                        int atIndex = 0;
                        for (int i = 0; i < sourceRectangle.Height; i++)
                        {
                            for (int j = 0; j < sourceRectangle.Width; j++)
                            {
                                int sourcePixel = imageData[atIndex];
                                int sb = sourcePixel & 0xFF;
                                int sg = (sourcePixel >> 8) & 0xFF;
                                int sr = (sourcePixel >> 16) & 0xFF;
                                int sa = (sourcePixel >> 24) & 0xFF;

                                byte fb = 255;
                                byte fg = 255;
                                byte fr = 255;
                                byte fa = 0;

                                // Color channels start at 255 and alpha at 0, so with ratio 0.2 an
                                // opaque black pixel becomes about 204 for red, green and blue and
                                // 51 for alpha; the byte casts truncate.
                                fr = (byte)((sr * ratio) + (fr * (1d - ratio)));
                                fb = (byte)((sb * ratio) + (fb * (1d - ratio)));
                                fg = (byte)((sg * ratio) + (fg * (1d - ratio)));
                                fa = (byte)((sa * ratio) + (fa * (1d - ratio)));

                                newData[atIndex] = (fa << 24) | (fr << 16) | (fg << 8) | (fb << 0);
                                atIndex++;
                            }
                        }
                    }

                    break;

                case PackedColor4.ColorFormat.Spot:
                    // Spot always builds a fresh array, even when C is 255.
                    newData = new int[sourceRectangle.Width * sourceRectangle.Height];
                    if (this.color.GetChannelC() == 255)
                    {
                        int atIndex = 0;
                        for (int i = 0; i < sourceRectangle.Height; i++)
                        {
                            for (int j = 0; j < sourceRectangle.Width; j++)
                            {
                                byte fb = 255;
                                byte fg = 255;
                                byte fr = 255;
                                byte fa = 0;

                                int sourcePixel = imageData[atIndex];
                                int sb = sourcePixel & 0xFF;
                                int sg = (sourcePixel >> 8) & 0xFF;
                                int sr = (sourcePixel >> 16) & 0xFF;
                                int sa = (sourcePixel >> 24) & 0xFF;
                                float ratio = sa / 255f;

                                // Source channels are added in full and white is weighted by 1 −
                                // alpha/255: alpha 0 turns the pixel white, alpha 255 keeps the
                                // source color, and output alpha equals source alpha because its
                                // starting value is 0.
                                fr = (byte)(sr + (1d - ratio) * fr);
                                fg = (byte)(sg + (1d - ratio) * fg);
                                fb = (byte)(sb + (1d - ratio) * fb);
                                fa = (byte)(sa + (1d - ratio) * fa);

                                newData[atIndex] = (fa << 24) | (fr << 16) | (fg << 8) | (fb << 0);
                                atIndex++;
                            }
                        }
                    }
                    else
                    {
                        float ratio = this.color.GetChannelC() / 255f;
                        int atIndex = 0;
                        for (int i = 0; i < sourceRectangle.Height; i++)
                        {
                            for (int j = 0; j < sourceRectangle.Width; j++)
                            {
                                byte fb = 255;
                                byte fg = 255;
                                byte fr = 255;
                                byte fa = 0;

                                int sourcePixel = imageData[atIndex];
                                int sb = sourcePixel & 0xFF;
                                int sg = (sourcePixel >> 8) & 0xFF;
                                int sr = (sourcePixel >> 16) & 0xFF;
                                int sa = (sourcePixel >> 24) & 0xFF;

                                // All four source channels, alpha included, are scaled by C/255
                                // and truncated before compositing, so the white weight below
                                // depends on the reduced alpha.
                                sr = (byte)(sr * ratio);
                                sg = (byte)(sg * ratio);
                                sb = (byte)(sb * ratio);
                                sa = (byte)(sa * ratio);
                                float alphaRatio = sa / 255f;

                                // With C = 51, alpha 255 and red 100 become 51 and 20, so red
                                // comes out near 20 + 0.8 × 255, about 224.
                                fr = (byte)(sr + (1d - alphaRatio) * fr);
                                fg = (byte)(sg + (1d - alphaRatio) * fg);
                                fb = (byte)(sb + (1d - alphaRatio) * fb);
                                fa = (byte)(sa + (1d - alphaRatio) * fa);

                                newData[atIndex] = (fa << 24) | (fr << 16) | (fg << 8) | (fb << 0);
                                atIndex++;
                            }
                        }
                    }

                    break;
            }

            if (newData != null)
            {
                this.canvas.Layout(sourceRectangle, newData);
            }
        }
    }
