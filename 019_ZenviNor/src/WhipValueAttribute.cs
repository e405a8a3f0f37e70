/*
 * Reads a single floating-point value after the base attribute's data and exposes it through
 * GetValue.
 */
using ZenviNor.FileFormats.Dwf.Whip.Objects;

using System;

internal sealed class WhipValueAttribute : DwfWhipAttribute
{
    private double renderScale;

    public double GetValue()
    {
        return this.renderScale;
    }

    private void SetRenderScale(double renderScale)
    {
        this.renderScale = renderScale;
    }

    internal override void ReadFrom(WhipReader reader, IWhipDataReader wr)
    {
        base.ReadFrom(reader, wr);

        // Throws before anything is consumed if the next token is not a float. IsMaterialized is
        // set only after the value has been read.
        if (reader.GetTokenKind() != ObjectKind.Float)
            throw new Exception("Float expected");

        wr.SkipToken();
        SetRenderScale(wr.ReadDouble());
        reader.WriteTo(wr);
        IsMaterialized = true;
    }
}
