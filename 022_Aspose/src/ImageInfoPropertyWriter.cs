/*
 * Writes one structured resource entry describing a font, with field values drawn from the font
 * writer. It then hands the same output to an export info section built from the same context and
 * writer. The entry nests one block inside another, and the info section writes after Finish.
 */
using System;

internal sealed class ImageInfoPropertyWriter : AdjustmentLayerBase
{
	private readonly FontStyleWriter fontWriter;

	private readonly ExportInfoSection infoSection;

	internal ImageInfoPropertyWriter(RenderContext3 context, FontStyleWriter writer)
		: base(context)
	{
		fontWriter = writer;
		infoSection = new ExportInfoSection(context, writer);
	}

	/// <summary>
	/// Each WriteOpen is matched by a WriteClose, inner block first, before Finish. The same 1000
	/// is written as a named integer and also passed to EncodeRuns.
	/// </summary>
	public override void ApplyTo(ImageResourceWriter writer)
	{
		writer.WriteInt16(GetSelectionMask());
		writer.AddEntry(this);
		writer.WriteOpen();
		writer.WriteNamedValue(StringTable.DecodeString(2109726219), StringTable.DecodeString(2109726173));
		writer.WriteNamedValue(StringTable.DecodeString(2109725962), GetSubtype());
		writer.WriteNamedValue(StringTable.DecodeString(2109723222), string.Format(StringTable.DecodeString(2109726153), fontWriter.GetDisplayName()));
		writer.WriteNamedValue(StringTable.DecodeString(2109723206), StringTable.DecodeString(2109723253));
		writer.WriteNamedValue(StringTable.DecodeString(2109723237), infoSection.DescribeIndex());
		writer.WriteNamedInt(StringTable.DecodeString(2109723039), 1000);
		writer.WriteNamedValue(StringTable.DecodeString(2109723013), fontWriter.EncodeRuns(1000));
		writer.WriteText(StringTable.DecodeString(2109723058));
		writer.WriteOpen();
		writer.WriteNamedString(StringTable.DecodeString(2109723044), StringTable.DecodeString(2109723092), true);
		writer.WriteNamedString(StringTable.DecodeString(2109723079), StringTable.DecodeString(2109723127), true);
		writer.WriteNamedInt(StringTable.DecodeString(2109723107), 0);
		writer.WriteClose();
		writer.WriteClose();
		writer.Finish();
		infoSection.ApplyTo(writer);
	}

	/// <summary>
	/// TrueType and OpenType give the same table string. Any other kind throws
	/// InvalidOperationException, which happens after ApplyTo has opened the outer block and
	/// written its first value.
	/// </summary>
	private string GetSubtype()
	{
		return fontWriter.GetFontKind() switch
		{
			ExportSettingsKind.TrueType => StringTable.DecodeString(2109722897), 
			ExportSettingsKind.OpenType => StringTable.DecodeString(2109722897), 
			ExportSettingsKind.Type1 => StringTable.DecodeString(2109722885), 
			_ => throw new InvalidOperationException(StringTable.DecodeString(2109722937)), 
		};
	}
}
