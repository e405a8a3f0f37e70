/*
 * Writes a font descriptor object: a dictionary of the descriptor's metrics, then an optional font
 * file stream and, in plain mode, a metadata block. The constructor picks the font file writer
 * from the font kind. ApplyTo writes the dictionary first, then serializes the descriptor into the
 * font file stream and emits that stream.
 */
using System;

internal sealed class ExportInfoSection : AdjustmentLayerBase
{
    private FontDescriptorBase descriptor;
    private ProfileElement fontFile;
    private ContentBlock metadata;

    internal ExportInfoSection(RenderContext3 context, FontDescriptorBase descriptor) : base(context)
    {
        this.descriptor = descriptor;
        switch (descriptor.GetFontKind())
        {
            // Type1 and TrueType share one named writer, OpenType gets an embedded data block,
            // Standard gets no font file, and any other kind throws.
            case ExportSettingsKind.Type1:
            case ExportSettingsKind.TrueType:
                fontFile = new NamedValueWriter(context, StringTable.DecodeString(2109723845));
                break;
            case ExportSettingsKind.OpenType:
                fontFile = new EmbeddedDataBlock(context);
                break;
            case ExportSettingsKind.Standard:
                break;
            default:
                throw new InvalidOperationException(StringTable.DecodeString(2109722937));
        }

        // metadata exists only in plain mode. ApplyTo and WriteDictionary test the mode again, so
        // it must not change after construction.
        if (layer.IsPlainMode())
        {
            metadata = new ContentBlock(context);
        }
    }

    public override void ApplyTo(ImageResourceWriter writer)
    {
        WriteDictionary(writer);
        if (fontFile != null)
        {
            descriptor.Serialize(fontFile.GetStream());
            fontFile.ApplyTo(writer);
        }

        if (layer.IsPlainMode())
        {
            // The metadata block consists of the single byte 128.
            metadata.WriteByte((byte)128);
            metadata.ApplyTo(writer);
        }
    }

    private void WriteDictionary(ImageResourceWriter writer)
    {
        writer.AddEntry(this);
        writer.BeginDictionary();
        writer.WriteEntry(StringTable.DecodeString(2109726219), StringTable.DecodeString(2109723237));
        writer.WriteEntry(StringTable.DecodeString(2109723902), string.Format(StringTable.DecodeString(2109726153), descriptor.GetDisplayName()));
        // The value 80 is written for every descriptor, whatever its kind.
        writer.WriteValue(StringTable.DecodeString(2109723886), 80);
        writer.WriteValue(StringTable.DecodeString(2109723675), descriptor.GetDescentOffset());
        writer.WriteValue(StringTable.DecodeString(2109723658), descriptor.GetAscentOffset());
        writer.WriteValue(StringTable.DecodeString(2109723700), descriptor.GetLineGap());
        writer.WriteValue(StringTable.DecodeString(2109723685), descriptor.GetStyleFlags());
        writer.WriteValue(StringTable.DecodeString(2109723734), descriptor.GetEmSize());
        writer.WriteValue(StringTable.DecodeString(2109723717), descriptor.GetBoundsF());
        if (layer.IsPlainMode())
        {
            writer.WriteEntry(StringTable.DecodeString(2109723765), metadata.DescribeIndex());
        }

        if (fontFile != null)
        {
            // The key of the font file entry comes from the writer's own type name.
            writer.WriteEntry(fontFile.TypeName(), fontFile.DescribeIndex());
        }

        writer.EndDictionary();
        writer.Finish();
    }
}
