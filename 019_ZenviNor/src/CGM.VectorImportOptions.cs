/*
 * Holds settings for a render or import pass: sizes, compression choices, quality, direction
 * state, template, background color, output format, filters and a timeout, each exposed through a
 * get/set pair. Only SetQuality checks its argument when it is set. The rules that span several
 * fields live in Validate, and no setter calls it, so callers must call it themselves after all
 * setters have run.
 */
using System;

internal sealed class RenderOptions
{
    private SigningCertificateInfo source;
    private TextEntry3 template;
    private int width;
    private int height;
    private int depth;
    /// <summary>
    /// Starts as HighQuality, so Validate's Invalid check can only fail after SetMode changes it.
    /// </summary>
    private CompressionKind mode = CompressionKind.HighQuality;
    private CompressionMode5 kind;
    /// <summary>
    /// The default of 95 lies inside the 0 to 100 range that SetQuality enforces.
    /// </summary>
    private int quality = 95;
    private bool isEnabled;
    private Direction2 state;
    private WrapperHolder transform = new WrapperHolder();
    private bool isCompressed;
    /// <summary>
    /// Created once and has no setter, so callers fill the same collection that GetFilters returns.
    /// </summary>
    private NamedValueCollection filters = new NamedValueCollection();
    private ImageFormat6 format = ImageFormat6.Png;
    private ArgbColor3 target = ArgbColor3.WhiteTransparent;
    private bool isVisible;
    private IItemFilter policy;
    /// <summary>
    /// Unsigned, so a negative timeout can't be stored; defaults to 8.
    /// </summary>
    private uint timeoutSeconds = 8;

    /// <summary>
    /// Verifies the integrity.
    /// </summary>
    public void Validate()
    {
        // When the state is Forward or Backward, the options must have no template, a mode other
        // than Invalid and a kind other than Custom or Auto. Each broken rule throws
        // ArgumentException with its own resource message.
        if (this.IsActive())
        {
            if (this.HasTemplate())
            {
                throw new ArgumentException(ResourceStrings2.GetString(-922780442));
            }

            if (this.GetMode() == CompressionKind.Invalid)
            {
                throw new ArgumentException(ResourceStrings2.GetString(-922780535));
            }

            if (this.GetKind() == CompressionMode5.Custom || this.GetKind() == CompressionMode5.Auto)
            {
                throw new ArgumentException(ResourceStrings2.GetString(-922780579));
            }
        }

        // An active state with a template has already thrown above, so this block only runs for
        // inactive states. The template then needs a label or a description that
        // BinaryUtil.IsNonEmpty accepts, and the two must differ.
        if (this.template != null)
        {
            if (!BinaryUtil.IsNonEmpty(this.template.GetLabel()) && !BinaryUtil.IsNonEmpty(this.template.GetDescription()))
            {
                throw new ArgumentException(ResourceStrings2.GetString(-922780177));
            }

            // Checked after the emptiness test, so a template with both values empty reports the
            // first message, not this one.
            if (this.template.GetLabel() == this.template.GetDescription())
            {
                throw new ArgumentException(ResourceStrings2.GetString(-922780265));
            }
        }
    }

    public int GetWidth()
    {
        return this.width;
    }

    public void SetWidth(int value)
    {
        this.width = value;
    }

    public int GetHeight()
    {
        return this.height;
    }

    public void SetHeight(int value)
    {
        this.height = value;
    }

    public int GetDepth()
    {
        return this.depth;
    }

    public void SetDepth(int value)
    {
        this.depth = value;
    }

    public CompressionKind GetMode()
    {
        return this.mode;
    }

    public void SetMode(CompressionKind value)
    {
        this.mode = value;
    }

    public CompressionMode5 GetKind()
    {
        return this.kind;
    }

    public void SetKind(CompressionMode5 value)
    {
        this.kind = value;
    }

    public int GetQuality()
    {
        return this.quality;
    }

    /// <summary>
    /// Sets the quality; it must lie between 0 and 100.
    /// </summary>
    public void SetQuality(int value)
    {
        // Both bounds are inclusive: 0 and 100 are accepted, while -1 or 101 throw and leave the
        // stored quality unchanged.
        if (value < 0 || value > 100)
            throw new ArgumentException(ResourceStrings2.GetString(-923334613));
        this.quality = value;
    }

    public bool GetIsEnabled()
    {
        return this.isEnabled;
    }

    public void SetIsEnabled(bool value)
    {
        this.isEnabled = value;
    }

    public Direction2 GetState()
    {
        return this.state;
    }

    public void SetState(Direction2 value)
    {
        this.state = value;
    }

    public WrapperHolder GetTransform()
    {
        return this.transform;
    }

    public void SetTransform(WrapperHolder value)
    {
        this.transform = value;
    }

    /// <summary>
    /// Only Forward and Backward count as active; any other Direction2 value skips the first block
    /// of Validate.
    /// </summary>
    public bool IsActive()
    {
        return this.state == Direction2.Forward || this.state == Direction2.Backward;
    }

    public TextEntry3 GetTemplate()
    {
        return this.template;
    }

    public void SetTemplate(TextEntry3 value)
    {
        this.template = value;
    }

    /// <summary>
    /// Gets a value indicating whether the template has been set.
    /// </summary>
    internal bool HasTemplate()
    {
        return this.template != null;
    }

    public ArgbColor3 GetTarget()
    {
        return this.target;
    }

    public void SetTarget(ArgbColor3 value)
    {
        this.target = value;
    }

    public bool GetIsVisible()
    {
        return this.isVisible;
    }

    public void SetIsVisible(bool value)
    {
        this.isVisible = value;
    }

    public SigningCertificateInfo GetSource()
    {
        return this.source;
    }

    public void SetSource(SigningCertificateInfo value)
    {
        this.source = value;
    }

    public bool GetIsCompressed()
    {
        return this.isCompressed;
    }

    public void SetIsCompressed(bool value)
    {
        this.isCompressed = value;
    }

    public NamedValueCollection GetFilters()
    {
        return this.filters;
    }

    public ImageFormat6 GetFormat()
    {
        return this.format;
    }

    public void SetFormat(ImageFormat6 value)
    {
        this.format = value;
    }

    public IItemFilter GetPolicy()
    {
        return this.policy;
    }

    public void SetPolicy(IItemFilter value)
    {
        this.policy = value;
    }

    public uint GetTimeoutSeconds()
    {
        return this.timeoutSeconds;
    }

    public void SetTimeoutSeconds(uint value)
    {
        this.timeoutSeconds = value;
    }
}
