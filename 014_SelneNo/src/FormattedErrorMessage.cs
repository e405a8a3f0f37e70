#nullable disable
using System;
#pragma warning disable RS2008
#pragma warning disable IDE1006
#pragma warning disable IDE0040
#pragma warning disable CS1591
#if NET5_0_OR_GREATER
#else
using SelneNo.Internal;
#endif

internal sealed class FormattedErrorMessage : NamedBase
{
    private readonly ValueFormatter formatter;

    public FormattedErrorMessage(string message, ValueFormatter formatter) : base(message)
    {
        if (formatter == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312989339));
        }
        this.formatter = formatter;
    }

    public sealed override string ToString()
    {
        return string.Format(StringDecoder.DecodeString(312989358), GetName(), formatter);
    }
}
