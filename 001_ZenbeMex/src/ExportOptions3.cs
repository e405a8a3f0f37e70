using System;
using ZenbeMex;

internal sealed class ExportOptions3 : IFormatSource
{
    private bool flagEnabled = true;

    /// <summary>
    /// -1 means no limit; see GetEffectiveLimit.
    /// </summary>
    private long limit = -1;

    public ExportOptions3()
    {
    }

    // Static default instance.
    internal static readonly ExportOptions3 Default = new ExportOptions3();

    /// <summary>
    /// Default is never copied, so a result that is Default shares its state with every other user
    /// of Default.
    /// </summary>
    internal ExportOptions3 CopyOptions()
    {
        // The default instance is returned as is.
        if (this == Default)
        {
            return this;
        }

        ExportOptions3 copy = new ExportOptions3();

        copy.emts(emtt());
        copy.emts(emtu());
        copy.emts(emtv());
        copy.emtt(emtx());
        copy.emts(emty());
        copy.emts(emtz());
        copy.SetFlagEnabled(IsFlagEnabled());
        copy.SetLimit(GetLimit());

        return copy;
    }

    public bool IsFlagEnabled()
    {
        return flagEnabled;
    }

    public void SetFlagEnabled(bool enabled)
    {
        this.flagEnabled = enabled;
    }

    public long GetLimit()
    {
        return limit;
    }

    public void SetLimit(long value)
    {
        // Only positive values or -1 are accepted; zero and other negatives throw.
        if (value <= 0 && value != -1)
        {
            throw new ArgumentOutOfRangeException("ImageSizeLimitBytes");
        }

        this.limit = value;
    }

    internal long GetEffectiveLimit()
    {
        // Maps the -1 sentinel to long.MaxValue so callers can compare sizes without a special
        // case.
        return limit != -1 ? limit : long.MaxValue;
    }
}
