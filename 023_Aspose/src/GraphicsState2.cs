/*
 * Holds one snapshot of GDI+ drawing settings for a rendering context: clip, compositing,
 * interpolation, pixel offset, smoothing, text hint, page unit, zoom, offset, two layer states and
 * a translation/scale pair. A state is either built with fixed defaults or derived from an
 * existing state, which becomes its Source. A derived state gets its own cloned clip and new layer
 * states built from the source's, and can optionally reset the transform-related settings. Several
 * setters normalize or validate their input, so a value read back can differ from the value
 * assigned.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

/// <summary>
/// Summary description for GraphicsState.
/// </summary>
internal sealed class GraphicsState2
{
    #region Fields
    /// <summary>
    /// Shared counter behind Id. Each constructor increments it before storing it, so the first
    /// state created gets 1, the next gets 2, and so on.
    /// </summary>
    private static int nextId;

    private readonly int id;
    private InterpolationMode interpolationMode = InterpolationMode.Bilinear;
    private GraphicsUnit units = GraphicsUnit.Display;
    private PixelOffsetMode pixelOffsetMode;
    private GraphicsState2 source;
    private GraphicsState2 parent;
    private Region clip;
    private CompositingMode compositingMode;
    private CompositingQuality compositingQuality;
    private float zoom;
    private Point offset;
    private SmoothingMode smoothingMode;
    private LayerState primaryLayer;
    private LayerState secondaryLayer;
    private PointF translation;
    private PointF scaling;
    private int smoothingRadius;
    private TextRenderingHint textRenderingHint;
    #endregion

    #region Constructors

    /// <summary>
    /// Default constructor.
    /// </summary>
    public GraphicsState2()
    {
        this.id = nextId = nextId + 1;
        // The defaults are an infinite clip region, unit zoom and scale, no translation and a
        // smoothing radius of 4.
        Clip = new Region();
        CompositingMode = CompositingMode.SourceOver;
        CompositingQuality = CompositingQuality.Default;
        // These values go through the property setters, so the same normalization and validation
        // apply as for later changes.
        InterpolationMode = InterpolationMode.Bilinear;
        Zoom = (float)1.0;
        Units = GraphicsUnit.Display;
        PixelOffsetMode = PixelOffsetMode.Default;
        Offset = Point.Empty;
        SmoothingMode = SmoothingMode.None;
        PrimaryLayer = new LayerState();
        SecondaryLayer = new LayerState();
        Translation = PointF.Empty;
        Scaling = new PointF(1, 1);
        SmoothingRadius = 4;
        TextRenderingHint = TextRenderingHint.SystemDefault;
    }

    /// <summary>
    /// Derives a state from source, and source must not be null because its clip is dereferenced at
    /// once. Translation and scale always restart at identity here, whatever the source had.
    /// </summary>
    public GraphicsState2(GraphicsState2 source, bool resetTransform)
    {
        this.id = nextId = nextId + 1;
        Source = source;
        // The clip is cloned so that in-place changes to one state's clip region do not alter the
        // other state's clip.
        Clip = source.Clip.Clone();
        CompositingMode = source.CompositingMode;
        CompositingQuality = source.CompositingQuality;
        InterpolationMode = source.InterpolationMode;
        Zoom = source.Zoom;
        // Resetting the transform drops the page unit back to Display; otherwise the source's unit
        // carries over.
        Units = resetTransform ? GraphicsUnit.Display : source.Units;
        PixelOffsetMode = source.PixelOffsetMode;
        Offset = source.Offset;
        SmoothingMode = source.SmoothingMode;
        // With a reset, the new primary layer starts fresh and the source's primary layer seeds
        // the secondary layer, which is then passed the source's secondary layer through v.
        // Without a reset, each layer is built from its counterpart in the source.
        if (resetTransform)
        {
            PrimaryLayer = new LayerState();

            SecondaryLayer = new LayerState(source.PrimaryLayer);
            SecondaryLayer.v(source.SecondaryLayer);
        }
        else
        {
            PrimaryLayer = new LayerState(source.PrimaryLayer);

            SecondaryLayer = new LayerState(source.SecondaryLayer);
        }

        // Translation and scale are not inherited: they become (0,0) and (1,1).
        Translation = PointF.Empty;
        Scaling = new PointF(1, 1);
        SmoothingRadius = source.SmoothingRadius;
        TextRenderingHint = source.TextRenderingHint;
    }

    /// <summary>
    /// Same derivation as the two-argument constructor, except that translation and scale come from
    /// the arguments. For example, (10, 20, 2, 2, false) gives Translation (10,20) and Scaling
    /// (2,2), with the source's unit and layers.
    /// </summary>
    public GraphicsState2(GraphicsState2 source, float translateX, float translateY, float scaleX, float scaleY, bool resetTransform)
    {
        this.id = nextId = nextId + 1;
        Source = source;
        Clip = source.Clip.Clone();
        CompositingMode = source.CompositingMode;
        CompositingQuality = source.CompositingQuality;
        InterpolationMode = source.InterpolationMode;
        Zoom = source.Zoom;
        Units = resetTransform ? GraphicsUnit.Display : source.Units;
        PixelOffsetMode = source.PixelOffsetMode;
        Offset = source.Offset;
        SmoothingMode = source.SmoothingMode;
        if (resetTransform)
        {
            PrimaryLayer = new LayerState();

            SecondaryLayer = new LayerState(source.PrimaryLayer);
            SecondaryLayer.v(source.SecondaryLayer);
        }
        else
        {
            PrimaryLayer = new LayerState(source.PrimaryLayer);

            SecondaryLayer = new LayerState(source.SecondaryLayer);
        }

        Translation = new PointF(translateX, translateY);
        Scaling = new PointF(scaleX, scaleY);
        SmoothingRadius = source.SmoothingRadius;
        TextRenderingHint = source.TextRenderingHint;
    }
    #endregion

    #region Properties
    public int Id
    {
        get { return this.id; }
    }

    /// <summary>
    /// Constructors that derive a state set this to the state they were given; the default
    /// constructor leaves it null.
    /// </summary>
    public GraphicsState2 Source
    {
        get { return this.source; }
        set { this.source = value; }
    }

    /// <summary>
    /// No constructor sets this, so it stays null until it is assigned.
    /// </summary>
    public GraphicsState2 Parent
    {
        get { return this.parent; }
        set { this.parent = value; }
    }

    /// <summary>
    /// Clipping region.
    /// </summary>
    public Region Clip
    {
        get { return this.clip; }
        set { this.clip = value; }
    }

    /// <summary>
    /// Graphics.CompositingMode.
    /// </summary>
    public CompositingMode CompositingMode
    {
        get { return this.compositingMode; }
        set { this.compositingMode = value; }
    }

    /// <summary>
    /// Graphics.CompositingQuality.
    /// </summary>
    public CompositingQuality CompositingQuality
    {
        get { return this.compositingQuality; }
        set { this.compositingQuality = value; }
    }

    /// <summary>
    /// Graphics.InterpolationMode.
    /// </summary>
    public InterpolationMode InterpolationMode
    {
        get { return this.interpolationMode; }
        set
        {
            // Default and Low are stored as Bilinear, and High is stored as HighQualityBicubic, so
            // the getter never returns those three. Every other value is kept as given.
            if (value == InterpolationMode.Default
                || value == InterpolationMode.Low)
            {
                this.interpolationMode = InterpolationMode.Bilinear;
            }
            else if (value == InterpolationMode.High)
            {
                this.interpolationMode = InterpolationMode.HighQualityBicubic;
            }
            else
            {
                this.interpolationMode = value;
            }
        }
    }

    /// <summary>
    /// Copied unchanged into derived states, even when the transform is reset.
    /// </summary>
    public float Zoom
    {
        get { return this.zoom; }
        set { this.zoom = value; }
    }

    /// <summary>
    /// The page unit of the rendering context.
    /// </summary>
    public GraphicsUnit Units
    {
        get { return this.units; }
        set
        {
            // Only Display through Millimeter are accepted. A value outside the enum's
            // World..Millimeter range, such as (GraphicsUnit)9, raises
            // InvalidEnumArgumentException with its number in the message. World itself is
            // rejected separately with ArgumentException.
            if (value < GraphicsUnit.World || value > GraphicsUnit.Millimeter)
            {
                throw new InvalidEnumArgumentException(
                    String.Format(ResourceStrings.GetString(-1405792368), (int)value));
            }
            if (value == GraphicsUnit.World)
            {
                throw new ArgumentException(ResourceStrings.GetString(-1405792285));
            }

            this.units = value;
        }
    }

    /// <summary>
    /// Graphics.PixelOffsetMode.
    /// </summary>
    public PixelOffsetMode PixelOffsetMode
    {
        get { return this.pixelOffsetMode; }
        set
        {
            // The allowed range is Default..Half. PixelOffsetMode.Invalid (-1), or any
            // out-of-range cast, throws ArgumentException and leaves the current mode unchanged.
            if (value >= PixelOffsetMode.Default && value <= PixelOffsetMode.Half)
            {
                this.pixelOffsetMode = value;
            }
            else
            {
                throw new ArgumentException(ResourceStrings.GetString(-1405720021));
            }
        }
    }

    public Point Offset
    {
        get { return this.offset; }
        set { this.offset = value; }
    }

    /// <summary>
    /// Graphics.SmoothingMode.
    /// </summary>
    public SmoothingMode SmoothingMode
    {
        get { return this.smoothingMode; }
        set { this.smoothingMode = value; }
    }

    public LayerState PrimaryLayer
    {
        get { return this.primaryLayer; }
        set { this.primaryLayer = value; }
    }

    public LayerState SecondaryLayer
    {
        get { return this.secondaryLayer; }
        set { this.secondaryLayer = value; }
    }

    /// <summary>
    /// Graphics translation.
    /// </summary>
    public PointF Translation
    {
        get { return this.translation; }
        set { this.translation = value; }
    }

    /// <summary>
    /// Graphics scale.
    /// </summary>
    public PointF Scaling
    {
        get { return this.scaling; }
        set { this.scaling = value; }
    }

    /// <summary>
    /// The default constructor sets this to 4, and derived states copy the source's value; no range
    /// check is applied.
    /// </summary>
    public int SmoothingRadius
    {
        get { return this.smoothingRadius; }
        set { this.smoothingRadius = value; }
    }

    /// <summary>
    /// TextRenderingHint.
    /// </summary>
    public TextRenderingHint TextRenderingHint
    {
        get { return this.textRenderingHint; }
        set { this.textRenderingHint = value; }
    }
    #endregion
}
