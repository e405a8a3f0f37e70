/*
 * Holds a grid of placed shapes, each a ShapeBounds2 pointing into the inherited shape dictionary,
 * and rasterizes them into a GrayscaleRaster. A block is filled either by ReadFrom, which resets
 * it and hands it to TileReader2, or by AddItem, which appends placements. Every Render overload
 * first requires a non-zero width and height. The whole-image path blends all placements in
 * parallel into one shared output raster. The rectangle paths blend them one after another with a
 * shifted origin.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

/// <summary>
/// With opt-in serialization only the three [JsonProperty] fields are written to JSON, so a new
/// field is persisted only if it gets the attribute too.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class BlockIndex : ShapeDictionary
{
    [JsonProperty]
    private int height;
    [JsonProperty]
    private int width;
    [JsonProperty]
    private List<ShapeBounds2> blits = new List<ShapeBounds2>();

    /// <summary>
    /// Gets the height.
    /// </summary>
    public int GetHeight()
    {
        var a = this;
        return a.height;
    }

    /// <summary>
    /// Assigns only when the value differs, which leaves the stored value the same either way.
    /// </summary>
    public void SetHeight(int a)
    {
        if (GetHeight() != a)
            height = a;
    }

    /// <summary>
    /// Gets the width.
    /// </summary>
    public int GetWidth()
    {
        var a = this;
        return a.width;
    }

    public void SetWidth(int a)
    {
        if (GetWidth() != a)
            width = a;
    }

    /// <summary>
    /// Gets the blits.
    /// </summary>
    public List<ShapeBounds2> GetBlits()
    {
        var a = this;
        return a.blits;
    }

    /// <summary>
    /// Renders at scale 1 with no row alignment, by way of the two-argument overload.
    /// </summary>
    public GrayscaleRaster Render()
    {
        return Render(1);
    }

    public GrayscaleRaster Render(int SCALE)
    {
        return Render(SCALE, 1);
    }

    /// <summary>
    /// Builds one RenderState shared by all workers, sizes the output from the scaled dimensions,
    /// and blends each placement at its own left and bottom through ParallelFor, which returns only
    /// after every placement has been blended.
    /// </summary>
    public GrayscaleRaster Render(int SCALE, int DIVIDER)
    {
        var state = new RenderState();
        state.owner = this;
        state.scale = SCALE;
        if (GetWidth() == 0 || GetHeight() == 0)
            throw new SystemException(StringDecoder.DecodeString(312516618));

        // Ceiling division, so a partial cell still gets a pixel: a width of 10 at scale 3 gives
        // (10 + 2) / 3 = 4.
        var scaledWidth = (GetWidth() + state.scale - 1) / state.scale;
        var scaledHeight = (GetHeight() + state.scale - 1) / state.scale;
        // Row padding up to the next multiple of DIVIDER: with DIVIDER 4 and 10 pixels, (13 & ~3)
        // = 12, so the padding is 2; with DIVIDER 1 the mask is all ones and the padding is 0.
        var padding = ((scaledWidth + DIVIDER - 1) & ~(DIVIDER - 1)) - scaledWidth;
        state.output = new GrayscaleRaster();
        state.output.Initialize( /* Height*/scaledHeight, /* Width*/scaledWidth, /* Padding*/padding);
        // A cell of scale by scale source pixels can cover 0 to scale² of them, so there are
        // scale² + 1 levels: 10 at scale 3.
        state.output.SetGrayLevels(1 + state.scale * state.scale);
        CollectionUtils.ParallelFor(0, GetBlits().Count, new Action1<int>(state.RenderItem));

        return state.output;
    }

    /// <summary>
    /// Returns fragment of image's indexes
    /// </summary>
    /// <param name="rectangle">Area to crop</param>
    public GrayscaleRaster Render(Bounds2 rectangle)
    {
        return Render(rectangle, 1);
    }

    /// <summary>
    /// Returns fragment of image's indexes
    /// </summary>
    /// <param name="rectangle">Area to crop</param>
    /// <param name="SCALE">Scale factor.</param>
    public GrayscaleRaster Render(Bounds2 rectangle, int SCALE)
    {
        var a = this;
        var fragment = a.Render(rectangle, SCALE, 1);
        return fragment;
    }

    /// <summary>
    /// Returns fragment of image's indexes
    /// </summary>
    /// <param name="rectangle">Area to crop</param>
    /// <param name="SCALE">Scale factor.</param>
    /// <param name="DIVIDER">Divider the row width is aligned to.</param>
    public GrayscaleRaster Render(Bounds2 rectangle, int SCALE, int DIVIDER)
    {
        return Render(rectangle, SCALE, DIVIDER, 0);
    }

    /// <summary>
    /// Returns fragment of image's indexes.
    /// </summary>
    /// <param name="rectangle">Area to crop</param>
    /// <param name="SCALE">Scale factor.</param>
    public GrayscaleRaster Render(Bounds2 rectangle, int SCALE, int DIVIDER, int TOP)
    {
        // Unlike the whole-image overload, this one sizes the fragment from the rectangle's width
        // and height without dividing them by SCALE.
        if (GetWidth() == 0 || GetHeight() == 0)
            throw new SystemException(StringDecoder.DecodeString(312516618));
        // Each placement is moved by the rectangle's right and bottom, times SCALE, and TOP is
        // added to the vertical position.
        var offsetX = rectangle.GetRight() * SCALE;
        var offsetY = rectangle.GetBottom() * SCALE;
        var fragmentWidth = rectangle.Width();
        var fragmentHeight = rectangle.Height();
        var padding = ((fragmentWidth + DIVIDER - 1) & ~(DIVIDER - 1)) - fragmentWidth;
        var resultBlit = new GrayscaleRaster();
        resultBlit.Initialize( /* Height*/fragmentHeight, /* Width*/fragmentWidth, /* Padding*/padding);
        resultBlit.SetGrayLevels(1 + SCALE * SCALE);
        for (int i = 0; i < GetBlits().Count; i++)
        {
            var blit = GetItem(i);
            var image = GetShape(blit.GetShapeNumber());

            if (image.Bitmap() != null)
                resultBlit.BlendScaled(image.Bitmap(), blit.GetLeft() - offsetX, TOP + blit.GetBottom() - offsetY, SCALE);
        }

        return resultBlit;
    }

    /// <summary>
    /// A null list falls back to the four-argument overload; otherwise the rendering is the same,
    /// and the list also gathers placement indexes.
    /// </summary>
    public GrayscaleRaster Render(Bounds2 rectangle, int SCALE, int DIVIDER, int TOP, List<int> notExists)
    {
        if (notExists == null)
            return Render(rectangle, SCALE, DIVIDER, TOP);

        if (GetWidth() == 0 || GetHeight() == 0)
            throw new SystemException(StringDecoder.DecodeString(312516618));
        var offsetX = rectangle.GetRight() * SCALE;
        var top = rectangle.GetBottom() * SCALE;
        var fragmentWidth = rectangle.Width();
        var fragmentHeight = rectangle.Height();
        var padding = ((fragmentWidth + DIVIDER - 1) & ~(DIVIDER - 1)) - fragmentWidth;
        var resultBlit = new GrayscaleRaster();
        resultBlit.Initialize( /* Height*/fragmentHeight, /* Width*/fragmentWidth, /* Padding*/padding);
        resultBlit.SetGrayLevels(1 + SCALE * SCALE);
        for (int i = 0; i < GetBlits().Count; i++)
        {
            var blit = GetItem(i);
            var image = GetShape(blit.GetShapeNumber());
            // The index of a placement is appended whenever BlendScaled reports true for it;
            // placements whose shape has no bitmap are never added.
            if (image.Bitmap() != null &&
                resultBlit.BlendScaled(image.Bitmap(), blit.GetLeft() - offsetX, TOP + blit.GetBottom() - top, SCALE))
                notExists.Add(i);
        }

        return resultBlit;
    }

    public ShapeBounds2 GetItem(int a)
    {
        var b = this;
        return b.blits[a];
    }

    /// <summary>
    /// Clears the size, the placements and the base dictionary first, so that TileReader2 fills an
    /// empty block.
    /// </summary>
    public override void ReadFrom(BinaryReader reader, ShapeDictionary dictionary)
    {
        this.Initialize();
        var tileReader = new TileReader2();
        tileReader.Initialize(reader, dictionary);
        tileReader.ApplyTo(this);
    }

    /// <summary>
    /// The block's own fields are reset before the base class is reset.
    /// </summary>
    public override void Initialize()
    {
        SetHeight(0);
        SetWidth(0);
        blits.Clear();
        base.Initialize();
    }

    /// <summary>
    /// Rejects a shape number at or beyond the dictionary's shape count, and returns the index that
    /// the new placement now has in the list.
    /// </summary>
    internal int AddItem(ShapeBounds2 a)
    {
        if (a.GetShapeNumber() >= GetTotalShapeCount())
            throw new ArgumentException(StringDecoder.DecodeString(312516648));
        var index = blits.Count;
        blits.Add(a);
        return index;
    }

    /// <summary>
    /// Carries the owner, the output raster and the scale into the ParallelFor callback; every
    /// worker writes to the same output.
    /// </summary>
    private sealed class RenderState
    {
        public BlockIndex owner;

        public GrayscaleRaster output;

        public int scale;

        internal void RenderItem(int i)
        {
            ShapeBounds2 blit = owner.GetItem(i);
            SceneNode2 image = owner.GetShape(blit.GetShapeNumber());
            if (image.Bitmap() != null)
            {
                output.BlendScaled(image.Bitmap(), blit.GetLeft(), blit.GetBottom(), scale);
            }
        }
    }
}
