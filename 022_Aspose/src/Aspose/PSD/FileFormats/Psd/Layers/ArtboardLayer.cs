/*
 * Exposes an artboard as a layer group whose background color and four edges are read from and
 * written to an attached ArtB resource when the layer carries one. Without that resource, the
 * edges fall back to the group's own positions, the background reads as Color.Empty and background
 * writes are dropped. Width and Height are computed from the overridden edges, so they follow
 * whichever source is in use. The resource keeps float bounds, which the integer edge getters
 * truncate.
 */
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

namespace Aspose.PSD.FileFormats.Psd.Layers
{
    /// <summary>
    /// Represents an artboard layer.
    /// </summary>
    public sealed class ArtboardLayer : LayerGroup
    {
        /// <summary>
        /// Codes kept in the resource's ArtboardBackgroundType. The getter maps 1 to 3 onto fixed
        /// colors, while 4 and any code outside 1 to 4 read back as the resource's stored Color.
        /// </summary>
        private const int ArtboardFillTypeWhite = 1;
        private const int ArtboardFillTypeBlack = 2;
        private const int ArtboardFillTypeTransparent = 3;
        private const int ArtboardFillTypeColor = 4;

        internal ArtboardLayer( PsdHeader2 layerChunk, IColorPalette colorPalette )
            : base( layerChunk, colorPalette )
        {
        }

        internal override LayerKind GetLayerKind()
        {
            return LayerKind.Artboard;
        }

        /// <summary>
        /// Gets or sets the layer background color if applicable or <see cref="Color.Empty"/>
        /// </summary>
        public override Color BackgroundColor
        {
            get
            {
                if ( TryGetResource<ArtBResource>( out var resource ) )
                {
                    // The default branch shares the type 4 result, so an unrecognized code still
                    // returns the stored color instead of Color.Empty.
                    switch ( resource.ArtboardBackgroundType )
                    {
                        case ArtboardFillTypeWhite:
                            return Color.White;
                        case ArtboardFillTypeBlack:
                            return Color.Black;
                        case ArtboardFillTypeTransparent:
                            return Color.Transparent;
                        case ArtboardFillTypeColor:
                        default:
                            return resource.Color;
                    }
                }

                return Color.Empty;
            }
            set
            {
                // Only values that compare equal to White, Black or Transparent get the fixed
                // codes, and any other color is stored as type 4. Without an ArtB resource the
                // assignment has no effect at all.
                if ( TryGetResource<ArtBResource>( out var resource ) )
                {
                    if ( value == Color.White )
                    {
                        resource.ArtboardBackgroundType = ArtboardFillTypeWhite;
                    }
                    else if ( value == Color.Black )
                    {
                        resource.ArtboardBackgroundType = ArtboardFillTypeBlack;
                    }
                    else if ( value == Color.Transparent )
                    {
                        resource.ArtboardBackgroundType = ArtboardFillTypeTransparent;
                    }
                    else
                    {
                        resource.ArtboardBackgroundType = ArtboardFillTypeColor;
                    }

                    // The color is stored whatever type was chosen, so the resource's Color holds
                    // the last value assigned here even when the type is white, black or
                    // transparent.
                    resource.Color = value;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this layer has a background color.
        /// </summary>
        public override bool HasBackgroundColor
        {
            // True for white, black, type 4 and unknown codes. False when the resource is absent
            // or its type is transparent.
            get => TryGetResource<ArtBResource>( out var resource ) && resource.ArtboardBackgroundType != ArtboardFillTypeTransparent;
        }

        /// <summary>
        /// Gets the left position of the layer.
        /// </summary>
        public override int Left
        {
            get
            {
                if ( TryGetResource<ArtBResource>( out var resource ) )
                {
                    // The cast truncates toward zero. For example, a bound of 10.7 gives 10 and
                    // -3.5 gives -3. The Top, Right and Bottom getters below behave the same way.
                    return (int)resource.GetBounds().Left;
                }

                return base.Left;
            }

            set
            {
                if ( TryGetResource<ArtBResource>( out var resource ) )
                {
                    // Only the left edge changes and the other three are kept, so this resizes
                    // rather than moves the artboard. For example, bounds (0, 0, 100, 50) with
                    // Left = 20 become (20, 0, 100, 50), and Width drops from 100 to 80. The Top,
                    // Right and Bottom setters follow the same pattern.
                    var rectangleF = resource.GetBounds();
                    resource.SetBounds( RectangleF.FromLeftTopRightBottom(
                        value,
                        rectangleF.Top,
                        rectangleF.Right,
                        rectangleF.Bottom ) );
                }
                else
                {
                    base.Left = value;
                }
            }
        }

        /// <summary>
        /// Gets the top position of the layer.
        /// </summary>
        public override int Top
        {
            get
            {
                if ( TryGetResource<ArtBResource>( out var resource ) )
                {
                    return (int)resource.GetBounds().Top;
                }

                return base.Top;
            }

            set
            {
                if ( TryGetResource<ArtBResource>( out var resource ) )
                {
                    var rectangleF = resource.GetBounds();
                    resource.SetBounds( RectangleF.FromLeftTopRightBottom(
                        rectangleF.Left,
                        value,
                        rectangleF.Right,
                        rectangleF.Bottom ) );
                }
                else
                {
                    base.Top = value;
                }
            }
        }

        /// <summary>
        /// Gets the right position of the layer.
        /// </summary>
        public override int Right
        {
            get
            {
                if ( TryGetResource<ArtBResource>( out var resource ) )
                {
                    return (int)resource.GetBounds().Right;
                }

                return base.Right;
            }

            set
            {
                if ( TryGetResource<ArtBResource>( out var resource ) )
                {
                    var rectangleF = resource.GetBounds();
                    resource.SetBounds( RectangleF.FromLeftTopRightBottom(
                        rectangleF.Left,
                        rectangleF.Top,
                        value,
                        rectangleF.Bottom ) );
                }
                else
                {
                    base.Right = value;
                }
            }
        }

        /// <summary>
        /// Gets the bottom position of the layer.
        /// </summary>
        public override int Bottom
        {
            get
            {
                if ( TryGetResource<ArtBResource>( out var resource ) )
                {
                    return (int)resource.GetBounds().Bottom;
                }

                return base.Bottom;
            }

            set
            {
                if ( TryGetResource<ArtBResource>( out var resource ) )
                {
                    var rectangleF = resource.GetBounds();
                    resource.SetBounds( RectangleF.FromLeftTopRightBottom(
                        rectangleF.Left,
                        rectangleF.Top,
                        rectangleF.Right,
                        value ) );
                }
                else
                {
                    base.Bottom = value;
                }
            }
        }

        /// <summary>
        /// Gets the width of the layer.
        /// </summary>
        public override int Width
        {
            get
            {
                // Uses the overridden edges, so both come from the resource when it is present.
                // Truncation happens per edge: Left 10.2 and Right 300.9 give 300 - 10 = 290, not
                // the 290.7 span of the float bounds.
                return Right - Left;
            }
        }

        /// <summary>
        /// Gets the height of the layer.
        /// </summary>
        public override int Height
        {
            get
            {
                // Works like Width on the vertical edges. For example, Top 5.9 and Bottom 55.1
                // give 55 - 5 = 50.
                return Bottom - Top;
            }
        }

        internal override void Flush()
        {
            // ignore
        }

        /// <summary>
        /// Returns the layer rectangle rather than the ArtB resource bounds that the edge
        /// properties report, so the two can differ when the resource is present.
        /// </summary>
        internal override Rectangle GetBounds()
        {
            return GetLayerRectangle();
        }
    }
}
