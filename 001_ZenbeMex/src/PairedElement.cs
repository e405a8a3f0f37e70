/*
 * Writes the body of a cols element: a required w:col entry and an optional w:space entry. Each is
 * emitted by cnqf, then a space, then its ehg's bajt.
 */
using System.Runtime.CompilerServices;

internal sealed class PairedElement : XmlElementWriter
{
	private readonly ehg columnContent;

	private readonly ehg spaceContent;

	internal PairedElement(ehg columnContent)
		: this(columnContent, null)
	{
	}

	internal PairedElement(ehg columnContent, ehg spaceContent)
	{
		// Only the column content is required; when the space content is null, w:space is omitted.
		if (columnContent == null)
		{
			throw new System.ArgumentNullException("columnContent");
		}
		this.columnContent = columnContent;
		this.spaceContent = spaceContent;
	}

	[SpecialName]
	internal override string GetTitle()
	{
		return "cols";
	}

	internal override void WriteBody(IBinaryWriter writer)
	{
		writer.cnqf("w:col");
		writer.WriteSpace();
		columnContent.bajt(writer);
		if (spaceContent != null)
		{
			writer.cnqf("w:space");
			writer.WriteSpace();
			spaceContent.bajt(writer);
		}
	}
}
