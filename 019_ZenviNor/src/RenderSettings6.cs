/*
 * Holds a flat set of optional rendering settings, each kept in its own field and exposed through
 * a getter and a matching setter that only read or overwrite that field. Scalar settings use
 * nullable types, so null means the value has not been set, which is distinct from zero or false.
 * No setter validates, clamps or cross-checks its input, and the calls may happen in any order.
 * The class extends ComponentBase2 but uses none of its members here.
 */
using System.Collections.Generic;

internal sealed class RenderSettings6 : ComponentBase2
{
    /// <summary>
    /// Null means compression was never assigned; every scalar field below follows the same rule
    /// and starts out null, since none of them is initialised.
    /// </summary>
    private int? m_compression;
    private double? m_opacity;
    private double? m_brightness;
    private double? m_contrast;
    private double? m_gamma;
    private double? m_saturation;
    private int? m_bitsPerChannel;
    private double? m_scale;
    private int? m_quality;
    private bool? m_interlaced;
    private int? m_threshold;
    private int? m_offset;
    private int? m_stride;
    private int? m_tolerance;
    private double? m_rotation;
    private bool? m_smoothing;
    private double? m_spacing;
    /// <summary>
    /// The three lists start null and are stored by reference, not copied, so a caller that keeps
    /// the list it passed in, or one a getter returned, can change these settings later.
    /// </summary>
    private List<double> m_coordinates;
    private List<double> m_weights;
    private List<double> m_samples;
    private int? m_depth;
    private bool? m_visible;
    private int? m_alignment;
    private bool? m_enabled;
    private int? m_layer;
    private int? m_priority;
    private bool? m_locked;
    private bool? m_reversed;
    private double? m_tint;
    /// <summary>
    /// ColorMap and Bounds hold references to other objects and, like the rest, start null until
    /// set.
    /// </summary>
    private ChildRecord m_colorMap;
    private int? m_index;
    private int? m_mode;
    private NamedValue2 m_bounds;
    private int? m_anchor;
    private bool? m_hidden;
    private int? m_sequence;
    private int? m_version;

    public int? Compression()
    {
        return m_compression;
    }

    /// <summary>
    /// Accepts any value, including negative numbers; passing null returns the setting to unset.
    /// </summary>
    public void SetCompression(int? value)
    {
        m_compression = value;
    }

    public double? Opacity()
    {
        return m_opacity;
    }

    public void SetOpacity(double? value)
    {
        m_opacity = value;
    }

    public double? Brightness()
    {
        return m_brightness;
    }

    public void SetBrightness(double? value)
    {
        m_brightness = value;
    }

    public double? Contrast()
    {
        return m_contrast;
    }

    public void SetContrast(double? value)
    {
        m_contrast = value;
    }

    public double? Gamma()
    {
        return m_gamma;
    }

    public void SetGamma(double? value)
    {
        m_gamma = value;
    }

    public double? Saturation()
    {
        return m_saturation;
    }

    public void SetSaturation(double? value)
    {
        m_saturation = value;
    }

    public int? BitsPerChannel()
    {
        return m_bitsPerChannel;
    }

    /// <summary>
    /// Any int is stored as given, including zero or negative values; nothing compares it with
    /// Depth or other settings.
    /// </summary>
    public void SetBitsPerChannel(int? value)
    {
        m_bitsPerChannel = value;
    }

    public double? Scale()
    {
        return m_scale;
    }

    /// <summary>
    /// Double settings keep NaN or infinity exactly as passed, since nothing here inspects the
    /// value.
    /// </summary>
    public void SetScale(double? value)
    {
        m_scale = value;
    }

    public int? Quality()
    {
        return m_quality;
    }

    public void SetQuality(int? value)
    {
        m_quality = value;
    }

    public bool? Interlaced()
    {
        return m_interlaced;
    }

    public void SetInterlaced(bool? value)
    {
        m_interlaced = value;
    }

    public int? Threshold()
    {
        return m_threshold;
    }

    public void SetThreshold(int? value)
    {
        m_threshold = value;
    }

    public int? Offset()
    {
        return m_offset;
    }

    public void SetOffset(int? value)
    {
        m_offset = value;
    }

    public int? Stride()
    {
        return m_stride;
    }

    public void SetStride(int? value)
    {
        m_stride = value;
    }

    public int? Tolerance()
    {
        return m_tolerance;
    }

    public void SetTolerance(int? value)
    {
        m_tolerance = value;
    }

    public double? Rotation()
    {
        return m_rotation;
    }

    public void SetRotation(double? value)
    {
        m_rotation = value;
    }

    public bool? Smoothing()
    {
        return m_smoothing;
    }

    public void SetSmoothing(bool? value)
    {
        m_smoothing = value;
    }

    public double? Spacing()
    {
        return m_spacing;
    }

    public void SetSpacing(double? value)
    {
        m_spacing = value;
    }

    public List<double> Coordinates()
    {
        return m_coordinates;
    }

    /// <summary>
    /// Replaces the stored reference; null clears the coordinates, and passing the same list to
    /// SetWeights or SetSamples makes those settings share one list.
    /// </summary>
    public void SetCoordinates(List<double> value)
    {
        m_coordinates = value;
    }

    public List<double> Weights()
    {
        return m_weights;
    }

    public void SetWeights(List<double> value)
    {
        m_weights = value;
    }

    public List<double> Samples()
    {
        // Returns the stored list itself, so adding to the result changes this object's samples;
        // it is null when nothing was set.
        return m_samples;
    }

    public void SetSamples(List<double> value)
    {
        m_samples = value;
    }

    public int? Depth()
    {
        return m_depth;
    }

    public void SetDepth(int? value)
    {
        m_depth = value;
    }

    public bool? Visible()
    {
        return m_visible;
    }

    public void SetVisible(bool? value)
    {
        m_visible = value;
    }

    public int? Alignment()
    {
        return m_alignment;
    }

    public void SetAlignment(int? value)
    {
        m_alignment = value;
    }

    public bool? Enabled()
    {
        return m_enabled;
    }

    public void SetEnabled(bool? value)
    {
        m_enabled = value;
    }

    public int? Layer()
    {
        return m_layer;
    }

    public void SetLayer(int? value)
    {
        m_layer = value;
    }

    public int? Priority()
    {
        return m_priority;
    }

    public void SetPriority(int? value)
    {
        m_priority = value;
    }

    public bool? Locked()
    {
        return m_locked;
    }

    public void SetLocked(bool? value)
    {
        m_locked = value;
    }

    public bool? Reversed()
    {
        return m_reversed;
    }

    public void SetReversed(bool? value)
    {
        m_reversed = value;
    }

    public double? Tint()
    {
        return m_tint;
    }

    public void SetTint(double? value)
    {
        m_tint = value;
    }

    public ChildRecord ColorMap()
    {
        return m_colorMap;
    }

    public void SetColorMap(ChildRecord value)
    {
        // Stores the reference as given; null is allowed and clears the colour map.
        m_colorMap = value;
    }

    public int? Index()
    {
        return m_index;
    }

    public void SetIndex(int? value)
    {
        m_index = value;
    }

    public int? Mode()
    {
        return m_mode;
    }

    public void SetMode(int? value)
    {
        m_mode = value;
    }

    public NamedValue2 Bounds()
    {
        return m_bounds;
    }

    public void SetBounds(NamedValue2 value)
    {
        // Same rule as the colour map: the object is kept by reference and null clears it.
        m_bounds = value;
    }

    public int? Anchor()
    {
        return m_anchor;
    }

    public void SetAnchor(int? value)
    {
        m_anchor = value;
    }

    public bool? Hidden()
    {
        return m_hidden;
    }

    public void SetHidden(bool? value)
    {
        // Hidden and Visible are separate fields and nothing keeps them consistent, so both may be
        // true at once.
        m_hidden = value;
    }

    public int? Sequence()
    {
        return m_sequence;
    }

    public void SetSequence(int? value)
    {
        m_sequence = value;
    }

    public int? Version()
    {
        return m_version;
    }

    public void SetVersion(int? value)
    {
        // Version is only stored; nothing in this class reads it to change how other settings
        // behave.
        m_version = value;
    }
}
