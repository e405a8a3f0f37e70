/*
 * Holds decoding settings that can be changed: a color profile, a rendering intent, an ICC
 * conversion switch, a precision, an active transform, a payload object and several flags. It also
 * holds a list of queued operations built by AddOperation. Its members only store and return
 * values and do not act on them.
 */
using System;
using System.Collections.Generic;

[Category(CategoryKind.Configuration)]
internal class DecodeOptions : IFilterSink
{
    /// <summary>
    /// Defaults to whatever Color2.wK() returns.
    /// </summary>
    [ArrayProperty]
    private Color2 profile = Color2.wK();

    private ReadReason intent = ReadReason.RelativeColorimetric;

    private bool useIccConversion = true;

    /// <summary>
    /// Stays null until the first AddOperation call, so code that reads it must treat null as no
    /// queued operations.
    /// </summary>
    [ArrayProperty]
    internal List<ResourceLoader> operations;

    /// <summary>
    /// Precision, transform, payload, palette and the remaining flags keep their type defaults
    /// until they are set.
    /// </summary>
    private int precision;

    private ColorTransform3 activeTransform;

    private bool preserved;

    private object payload;

    private RenderingIntent palette;

    [ArrayProperty]
    private bool bypassed;

    [ArrayProperty]
    private bool flagged;

    private bool enabled;

    /// <summary>
    /// Does nothing beyond the field initializers.
    /// </summary>
    [ConstructorMarker]
    public DecodeOptions()
    {
    }

    [ArrayProperty]
    public ReadReason Intent
    {
        get
        {
            return this.intent;
        }
        set
        {
            this.intent = value;
        }
    }

    public Color2 GetProfile()
    {
        return this.profile;
    }

    public void SetProfile(Color2 value)
    {
        this.profile = value;
    }

    [Obsolete("ICC profile conversion will be used by default and this property will be removed.")]
    [ArrayProperty]
    public bool UseIccConversion
    {
        get
        {
            return this.useIccConversion;
        }
        set
        {
            this.useIccConversion = value;
        }
    }

    [ArrayProperty]
    public int Precision
    {
        get
        {
            return this.precision;
        }
        set
        {
            this.precision = value;
        }
    }

    [ArrayProperty]
    public ColorTransform3 ActiveTransform
    {
        get
        {
            return this.activeTransform;
        }
        set
        {
            this.activeTransform = value;
        }
    }

    /// <summary>
    /// Preserved, Bypassed and Flagged are exposed as a getter and a setter method sharing one name
    /// instead of as properties. The two methods differ only by the bool parameter.
    /// </summary>
    public bool Preserved()
    {
        return this.preserved;
    }

    public void Preserved(bool value)
    {
        this.preserved = value;
    }

    [ArrayProperty]
    internal object Payload
    {
        get
        {
            return this.payload;
        }
        set
        {
            this.payload = value;
        }
    }

    [ArrayProperty]
    internal RenderingIntent Palette
    {
        get
        {
            return this.palette;
        }
        set
        {
            this.palette = value;
        }
    }

    internal bool Bypassed()
    {
        return this.bypassed;
    }

    internal void Bypassed(bool value)
    {
        this.bypassed = value;
    }

    internal bool Flagged()
    {
        return this.flagged;
    }

    internal void Flagged(bool value)
    {
        this.flagged = value;
    }

    [ArrayProperty]
    internal bool Enabled
    {
        get
        {
            return this.enabled;
        }
        set
        {
            this.enabled = value;
        }
    }

    /// <summary>
    /// Creates the list on first use, then appends one ResourceLoader per call, in call order.
    /// Identical callbacks are kept as separate entries.
    /// </summary>
    public void AddOperation(ProviderCallback callback, object[] arguments)
    {
        if (this.operations == null)
        {
            this.operations = new List<ResourceLoader>();
        }
        this.operations.Add(new ResourceLoader(callback, arguments));
    }
}
