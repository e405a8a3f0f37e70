/*
 * Holds a set of render settings (a handle, front and back modes, a stencil mode, a topology,
 * texture and weight arrays and a scale) with range-checked setters and two lazily built shared
 * default instances. GetDefault and GetReadOnlyDefault build their instance on the first call and
 * return that same object afterwards, so a change made through its public setters is seen by every
 * later caller. Copies made by the copy constructor or Clone share the array fields with their
 * source. The read-only flag can be set only from inside the class, and none of the setters here
 * consults it.
 */
using System;

internal sealed partial class RenderState3 : IDisposable
{
    private static RenderState3 defaultState;

    private static RenderState3 readOnlyDefaultState;

    private TextFlags handle;
    private BrushStyle2 frontMode;
    private BrushStyle2 backMode;
    private PenStyle stencilMode;
    private ClipRegion topology;
    private GridCell[] textures;
    private float[] weights;
    private float scale;
    private bool isReadOnly;

    /// <summary>
    /// Copy constructor. Arrays are assigned, not duplicated, so the copy shares textures and
    /// weights with the source. Scale is copied from the source.
    /// </summary>
    public RenderState3(RenderState3 source)
    {
        if (source == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923559248));
        }

        handle = source.handle;
        frontMode = source.frontMode;
        backMode = source.backMode;
        stencilMode = source.stencilMode;
        topology = source.topology;
        textures = source.textures;
        // The flag is carried over, so a copy of the read-only default is itself marked read-only.
        SetReadOnly(source.IsReadOnly());
        weights = source.weights;
        scale = source.scale;
    }

    /// <summary>
    /// Leaves textures null and scale at 0. Weights start as an empty array, so ReadSettings
    /// returns a non-null array until SetScaleAndWeights replaces it.
    /// </summary>
    public RenderState3(TextFlags handle, int unused)
    {
        this.handle = handle;
        topology = ClipRegion.ShadePlot;
        weights = new float[0];
    }

    /// <summary>
    /// Builds the shared default on the first call; every later call returns that same instance.
    /// </summary>
    public static RenderState3 GetDefault()
    {
        if (defaultState == null)
        {
            CreateDefault();
        }

        return defaultState;
    }

    /// <summary>
    /// Follows the same lazy pattern as GetDefault, but for an instance with handle
    /// ReadOnlyDefault, topology None and the read-only flag set.
    /// </summary>
    public static RenderState3 GetReadOnlyDefault()
    {
        if (readOnlyDefaultState == null)
        {
            CreateReadOnlyDefault();
        }

        return readOnlyDefaultState;
    }

    public TextFlags GetHandle()
    {
        var self = this;
        return self.handle;
    }

    public void SetHandle(TextFlags value)
    {
        handle = value;
    }

    public BrushStyle2 GetFrontMode()
    {
        var self = this;
        return self.frontMode;
    }

    public void SetFrontMode(BrushStyle2 value)
    {
        // Accepts only underlying values 0 through 2. Anything else, including a cast value such
        // as 3, throws ArgumentException before the field changes; the back and stencil setters
        // follow the same rule.
        if ((int)value < 0 || (int)value > 2)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923559291), ResourceStrings2.GetString(-923559265));
        }

        frontMode = value;
    }

    public BrushStyle2 GetBackMode()
    {
        var self = this;
        return self.backMode;
    }

    public void SetBackMode(BrushStyle2 value)
    {
        if ((int)value < 0 || (int)value > 2)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923559291), ResourceStrings2.GetString(-923559324));
        }

        backMode = value;
    }

    public PenStyle GetStencilMode()
    {
        var self = this;
        return self.stencilMode;
    }

    public void SetStencilMode(PenStyle value)
    {
        if ((int)value < 0 || (int)value > 2)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923559291), ResourceStrings2.GetString(-923559319));
        }

        stencilMode = value;
    }

    public ClipRegion GetTopology()
    {
        var self = this;
        return self.topology;
    }

    public void SetTopology(ClipRegion value)
    {
        // Topology admits a wider range, 0 through 5. Values outside it throw and leave the field
        // unchanged.
        if ((int)value < 0 || (int)value > 5)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923559291), ResourceStrings2.GetString(-923559298));
        }

        topology = value;
    }

    public int GetFlags()
    {
        // Reads no field: after the emey call it hands back a fixed 0.
        ErrorReporter.emey(ResourceStrings2.GetString(-923559357));
        return 0;
    }

    public CultureOption GetFormat()
    {
        ErrorReporter.emey(ResourceStrings2.GetString(-923559370));
        return CultureOption.Invariant;
    }

    internal bool IsReadOnly()
    {
        var self = this;
        return self.isReadOnly;
    }

    private void SetReadOnly(bool value)
    {
        isReadOnly = value;
    }

    public void Dispose()
    {
    }

    /// <summary>
    /// Goes through the copy constructor, so the clone keeps the source's read-only flag and its
    /// array instances.
    /// </summary>
    public RenderState3 Clone()
    {
        var self = this;
        return new RenderState3(self);
    }

    /// <summary>
    /// Hands back the stored weights array itself, so writes into it change this state and any copy
    /// that shares it. The scale comes out through the out parameter.
    /// </summary>
    public float[] ReadSettings(out float currentScale)
    {
        currentScale = scale;
        return weights;
    }

    /// <summary>
    /// Stores the given array reference as is. Unlike SetTextures it has no null check, so a null
    /// here makes ReadSettings return null.
    /// </summary>
    public void SetScaleAndWeights(float newScale, float[] newWeights)
    {
        scale = newScale;
        weights = newWeights;
    }

    /// <summary>
    /// The branch depends only on FeatureFlags4.IsEnabled: when enabled, emex gets one resource
    /// message; otherwise emey gets that message plus a second one.
    /// </summary>
    public void ReportUnsupported(int code, CultureOption option)
    {
        if (FeatureFlags4.IsEnabled())
        {
            ErrorReporter.emex(ResourceStrings2.GetString(-923559397));
        }
        else
        {
            ErrorReporter.emey(ResourceStrings2.GetString(-923559397), ResourceStrings2.GetString(-923558973));
        }
    }

    public void SetTextures(GridCell[] value)
    {
        if (value == null)
        {
            // A null array is refused with NullReferenceException, and the old textures are kept.
            throw new NullReferenceException();
        }

        textures = value;
    }

    internal GridCell[] GetTextures()
    {
        var self = this;
        return self.textures;
    }

    private static void CreateDefault()
    {
        defaultState = new RenderState3();
        defaultState.SetHandle(TextFlags.None);
        defaultState.SetFrontMode(BrushStyle2.None);
        defaultState.SetBackMode(BrushStyle2.None);
        defaultState.SetTopology(ClipRegion.ShadePlot);
        defaultState.SetStencilMode(PenStyle.None);
    }

    private static void CreateReadOnlyDefault()
    {
        readOnlyDefaultState = new RenderState3();
        readOnlyDefaultState.SetHandle(TextFlags.ReadOnlyDefault);
        readOnlyDefaultState.SetFrontMode(BrushStyle2.None);
        readOnlyDefaultState.SetBackMode(BrushStyle2.None);
        readOnlyDefaultState.SetTopology(ClipRegion.None);
        readOnlyDefaultState.SetStencilMode(PenStyle.None);
        // The flag is set after the setters. No setter checks it, so this order does not affect
        // the result.
        readOnlyDefaultState.SetReadOnly(true);
    }
}
