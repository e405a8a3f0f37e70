/*
 * Generates numbered names for a save format from two counters that both start at 1. NextName and
 * NextItemName draw from the same counter, so after NextName uses 1, NextItemName uses 2.
 * NextNamed and NextUnnamed share the other counter.
 */
using System.Text;
using ZenbeMex;

internal sealed class SequenceNameGenerator
{

	private SaveFormat saveFormat;

	private int fieldCounter;

	private int itemCounter;

	internal SequenceNameGenerator(SaveFormat saveFormat)
	{
		this.SetFormat(saveFormat);
		this.fieldCounter = 1;
		this.itemCounter = 1;
	}

	internal string NextName()
	{
		return SequenceNameGenerator.FormatName(this.fieldCounter++, "wfld");
	}

	internal string NextItemName()
	{
		return SequenceNameGenerator.FormatName(this.fieldCounter++, "shpt");
	}

	internal string NextNamed(string contentType)
	{
		return this.FormatItemName(this.itemCounter++, contentType);
	}

	internal string NextUnnamed()
	{
		return this.FormatItemName(this.itemCounter++, string.Empty);
	}

	private static string FormatName(int id, string contentType)
	{
		return SequenceNameGenerator.BuildName("application/vnd.ms-word.stylesWithEffects+xml", id, contentType);
	}

	private string FormatItemName(int id, string contentType)
	{
		// Mobi output uses NumberFormatter3.dxgr alone and ignores contentType.
		if (this.GetFormat() == SaveFormat.Mobi)
		{
			return NumberFormatter3.dxgr((long)id);
		}
		return SequenceNameGenerator.BuildName("application/vnd.openxmlformats-officedocument.customXmlProperties+xml", id, contentType);
	}

	private static string BuildName(string prefix, int id, string contentType)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(prefix);
		stringBuilder.Append(Base32Codec.Encode((long)id, 4));
		// The content-type part is appended only when StringHelper.IsValid accepts contentType.
		if (StringHelper.IsValid(contentType))
		{
			stringBuilder.Append(" d1p1:ContentType=\"");
			stringBuilder.Append(contentType);
		}
		return stringBuilder.ToString();
	}

	internal SaveFormat GetFormat()
	{
		return this.saveFormat;
	}

	private void SetFormat(SaveFormat value)
	{
		this.saveFormat = value;
	}
}
