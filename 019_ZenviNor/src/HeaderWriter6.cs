/*
 * Writes a header record with style-derived entries, optionally followed by a body block and a
 * payload block, both chosen when the writer is built from the style's kind.
 */
using System;

internal sealed class HeaderWriter6 : ContextualItem
{
    private TextStyleBase style;
    private NamedObjectBase body;
    private PayloadWriter6 payload;
    internal HeaderWriter6(ConversionContext context, TextStyleBase style) : base(context)
    {
        this.style = style;
        // Standard and Metafile get a ReferenceWriter, Sized gets a SizedBlockWriter and Plain
        // gets no body; each listed kind falls through to Plain, which adds a payload when
        // FeatureFlags2 is enabled, and any other kind reaches the throw.
        switch (style.GetKind2())
        {
            case HeaderKind2.Standard:
            case HeaderKind2.Metafile:
            {
                body = new ReferenceWriter(context, "\\3D Metafile");
                goto case HeaderKind2.Plain;
            }
            case HeaderKind2.Sized:
            {
                body = new SizedBlockWriter(context);
                goto case HeaderKind2.Plain;
            }
            case HeaderKind2.Plain:
            {
                if (FeatureFlags2.IsEnabled())
                {
                    payload = new PayloadWriter6(context);
                }
                return;
            }
        }
        throw new InvalidOperationException("EMF mode is invalid.");
    }

    public override void WriteTo(OffsetTableWriter writer)
    {
        // The header goes first and lists the body's and payload's indexes; the body is then
        // filled from the style before it is written.
        WriteHeader(writer);
        if (body != null)
        {
            style.WriteBody(body.GetBuffer());
            body.WriteTo(writer);
        }
        if (FeatureFlags2.IsEnabled())
        {
            // A byte 128 is appended to the payload each time WriteTo runs, just before the
            // payload is written.
            payload.WriteByte(128);
            payload.WriteTo(writer);
        }
    }

    private void WriteHeader(OffsetTableWriter writer)
    {
        writer.WriteRecord(this);
        writer.WriteOpenMarker();
        writer.WriteEntry("MapMode", "8");
        writer.WriteEntry("SourceFormat", string.Format("[BracketLeftChar]09h,0aadDb,0aadDb[BracketRightChar]", style.FontName()));
        writer.WriteEntry("Mode", 80);
        writer.WriteEntry("Xdpi", style.Descent());
        writer.WriteEntry("Ydpi", style.Ascent());
        writer.WriteEntry("FixedPitch", style.LineGap());
        writer.WriteEntry("Ascent", style.StyleFlags());
        writer.WriteEntry("ColorDepth", style.FontSize());
        writer.WriteEntry("GrayScale", style.Bounds());
        if (FeatureFlags2.IsEnabled())
        {
            writer.WriteEntry("PageCount", payload.FormatIndex());
        }
        if (body != null)
        {
            writer.WriteEntry(body.GetName(), body.FormatIndex());
        }
        writer.WriteCloseMarker();
        writer.WriteFooter();
    }
}
