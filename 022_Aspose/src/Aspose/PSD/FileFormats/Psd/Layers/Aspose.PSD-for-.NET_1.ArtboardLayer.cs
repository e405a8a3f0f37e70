/*
 * Exposes an artboard as a layer group whose edges and background color are read from and written
 * to the layer's ArtBResource, when the layer has one. Each edge property looks that resource up
 * on every access; without it, getters and setters fall back to the base layer group. Background
 * color maps to a numeric background type in the resource, and HasBackgroundColor reads that same
 * type. Width and Height are derived from the edge properties, so they follow whichever source the
 * edges use.
 */
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd;

namespace Aspose.PSD.FileFormats.Psd.Layers
{
    /// <summary>
    /// Represents Artboard layer - similar to regular <see cref="LayerGroup"/>, but with additional artboard info like width, height, background color, etc.
    /// </summary>
    public sealed class ArtboardLayer : LayerGroup
    {
        internal ArtboardLayer(PsdImage2 image, IColorPalette colorPalette) : base(image, colorPalette)
        {
        }

        internal override LayerType GetLayerType()
        {
            return LayerType.ArtboardLayer;
        }

        public override Color BackgroundColor
        {
            get
            {
                // With no ArtBResource the getter returns Color.Empty rather than a base-class
                // color.
                if (this.TryGetLayerResourceOfType(out ArtBResource artResource))
                {
                    switch (artResource.ArtboardBackgroundType)
                    {
                        case 1:
                            return Color.White;
                        case 2:
                            return Color.Black;
                        case 3:
                            return Color.Transparent;
                        // Type 4, and any value outside 1 to 3, returns the color stored in the
                        // resource.
                        case 4:
                        default:
                            return artResource.Color;
                    }
                }
                return Color.Empty;
            }
            set
            {
                // With no ArtBResource the assigned color is silently dropped, because there is
                // nowhere to store it.
                if (this.TryGetLayerResourceOfType(out ArtBResource artResource))
                {
                    if( value == Color.White)
                        artResource.ArtboardBackgroundType = 1;
                    else if (value == Color.Black)
                        artResource.ArtboardBackgroundType = 2;
                    else if (value == Color.Transparent)
                        artResource.ArtboardBackgroundType = 3;
                    else
                        artResource.ArtboardBackgroundType = 4;
                    // The color is stored for every type, including 1 to 3, so the resource's
                    // Color always holds the last value set.
                    artResource.Color = value;
                }
            }
        }

        public override bool HasBackgroundColor
        {
            get
            {
                if (this.TryGetLayerResourceOfType(out ArtBResource artResource))
                {
                    // Type 3 is the one the getter maps to Color.Transparent, so only that type,
                    // or a missing resource, counts as having no background color.
                    return artResource.ArtboardBackgroundType != 3;
                }
                return false;
            }
        }

        public override int Left
        {
            get {
                if (this.TryGetLayerResourceOfType(out ArtBResource artResource))
                {
                    // The artboard rectangle holds floats; the int cast truncates toward zero, so
                    // 10.7 reads as 10 and -3.5 as -3.
                    return (int)artResource.GetArtboardRect().Left;
                }
                return base.Left;
            }
            set
            {
                if (this.TryGetLayerResourceOfType(out ArtBResource artResource))
                {
                    var rect = artResource.GetArtboardRect();
                    // The rectangle is rebuilt with only this edge changed and the other three
                    // kept, so moving Left resizes the artboard rather than shifting it.
                    artResource.SetArtboardRect(RectangleF.FromLeftTopRightBottom(value, rect.Top, rect.Right, rect.Bottom));
                    return;
                }
                base.Left = value;
            }
        }

        public override int Top
        {
            get
            {
                if (this.TryGetLayerResourceOfType(out ArtBResource artResource))
                {
                    return (int)artResource.GetArtboardRect().Top;
                }
                return base.Top;
            }
            set
            {
                if (this.TryGetLayerResourceOfType(out ArtBResource artResource))
                {
                    var rect = artResource.GetArtboardRect();
                    artResource.SetArtboardRect(RectangleF.FromLeftTopRightBottom(rect.Left, value, rect.Right, rect.Bottom));
                    return;
                }
                base.Top = value;
            }
        }

        public override int Right
        {
            get
            {
                if (this.TryGetLayerResourceOfType(out ArtBResource artResource))
                {
                    return (int)artResource.GetArtboardRect().Right;
                }
                return base.Right;
            }
            set
            {
                if (this.TryGetLayerResourceOfType(out ArtBResource artResource))
                {
                    var rect = artResource.GetArtboardRect();
                    artResource.SetArtboardRect(RectangleF.FromLeftTopRightBottom(rect.Left, rect.Top, value, rect.Bottom));
                    return;
                }
                base.Right = value;
            }
        }

        public override int Bottom
        {
            get
            {
                if (this.TryGetLayerResourceOfType(out ArtBResource artResource))
                {
                    return (int)artResource.GetArtboardRect().Bottom;
                }
                return base.Bottom;
            }
            set
            {
                if (this.TryGetLayerResourceOfType(out ArtBResource artResource))
                {
                    var rect = artResource.GetArtboardRect();
                    artResource.SetArtboardRect(RectangleF.FromLeftTopRightBottom(rect.Left, rect.Top, rect.Right, value));
                    return;
                }
                base.Bottom = value;
            }
        }

        /// <summary>
        /// With Left 10 and Right 110 this gives 100; each edge is looked up and truncated on its
        /// own, so fractional edges can make this differ from the float width by one.
        /// </summary>
        public override int Width => Right - Left;

        public override int Height => Bottom - Top;

        /// <summary>
        /// Empty override, so nothing from the base initialization runs for artboards.
        /// </summary>
        internal override void InitializeLayer()
        {
        }

        /// <summary>
        /// Bounds come from GetLayerBounds, not from the overridden edge properties above.
        /// </summary>
        internal override Rectangle GetBounds()
        {
            return this.GetLayerBounds();
        }
    }
}
