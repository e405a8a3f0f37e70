/*
 * Parses a level from text, clamps it, applies it as alignment to an IDocumentState and writes it
 * back through a resource template.
 */
using System.Globalization;

internal sealed class IndexSettingValue : NumericFormatBase
{
	private int level;

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetName()
	{
		return ResourceStrings2.GetString(-922796844);
	}

	public int Level()
	{
		return level;
	}

	public void Level(int a)
	{
		level = a;
	}

	/// <inherit />
	public override int IndexOf(string a)
	{
		// Drops the first two characters and the last one: "ab2c" gives 2. Text that is too short
		// or non-numeric throws.
		level = int.Parse(a.Substring(2, a.Length - 1 - 2));
		return 0;
	}

	/// <inherit />
	public override void Accept(IDocumentState a)
	{
		// An out-of-range value is stored back as 0, so ToString then shows 0.
		if (level < 0 || level > 3)
		{
			level = 0;
		}
		a.SetAlignment(level);
	}

	/// <inherit />
	public override string ToString()
	{
		return NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922796838).Replace(ResourceStrings2.GetString(-923331296), level.ToString(CultureInfo.InvariantCulture));
	}
}
