/*
 * Holds one int parsed from text, and when it lies in 1..32767 passes the inherited GetData()
 * result, not the int itself, to the document geometry. The int is rendered back through a
 * resource template.
 */
using System.Text;

internal sealed class PositiveIntTag : NumericFormatBase
{
	private int value;
	[System.Runtime.CompilerServices.SpecialName]
	public override string GetName()
	{
		return ResourceStrings2.GetString(-922797797);
	}

	public int GetValue()
	{
		return this.value;
	}

	public void SetValue(int value)
	{
		this.value = value;
	}

	public override int IndexOf(string str)
	{
		// Drops the first two characters and the last one before parsing. Unlike IntTag, it
		// returns the parsed value.
		this.value = int.Parse(str.Substring(2, str.Length - 1 - 2));
		return this.value;
	}

	public override void Accept(IDocumentState state)
	{
		// Values of 0, negatives and anything above 32767 leave the geometry untouched.
		if (this.value > 0 && this.value <= 32767)
		{
			state.GetGeometry().__nee2fdc1c4b061eff25352877(GetData());
		}
	}

	public override string ToString()
	{
		StringBuilder stringBuilder = new StringBuilder(NumericFormatBase.TextSeparator);
		stringBuilder.Append(ResourceStrings2.GetString(-922797343).Replace(ResourceStrings2.GetString(-923331296), this.value.ToString()));
		return stringBuilder.ToString();
	}
}
