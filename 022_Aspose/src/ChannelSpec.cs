/*
 * Wraps one string from a fixed list of accepted specifications. The constructor checks the input
 * against ValidSpecs and throws ArgumentException for anything not listed. It then keeps the full
 * text and the first two space-separated pieces, which are exposed through read-only accessors.
 * The hash code follows the full text.
 */
using System;

internal sealed class ChannelSpec
{
	private string text;

	private string firstPart;

	private string secondPart;

	public ChannelSpec(string a)
	{
		// Validation runs before the split, so an unlisted string is rejected before any indexing
		// happens.
		ChannelSpec.Validate(a);
		this.SetText(a);
		// The split is on single spaces, and array[1] needs at least one space in the text; "a b
		// c" would keep "a" and "b" and drop "c".
		string[] array = a.Split(new char[]
		{
			' '
		});
		this.SetFirstPart(array[0]);
		this.SetSecondPart(array[1]);
	}

	public string Text()
	{
		return this.text;
	}

	private void SetText(string a)
	{
		this.text = a;
	}

	public string FirstPart()
	{
		return this.firstPart;
	}

	private void SetFirstPart(string a)
	{
		this.firstPart = a;
	}

	public string SecondPart()
	{
		return this.secondPart;
	}

	private void SetSecondPart(string a)
	{
		this.secondPart = a;
	}

	public override int GetHashCode()
	{
		return this.Text().GetHashCode();
	}

	/// <summary>
	/// This is a linear, case-sensitive ordinal search that succeeds only on an exact match with
	/// one entry.
	/// </summary>
	private static bool IsValid(string a)
	{
		int num = ChannelSpec.ValidSpecs.Length;
		for (int @int = 0; @int < num; @int++)
		{
			if (ChannelSpec.ValidSpecs[@int] == a)
			{
				return true;
			}
		}
		return false;
	}

	private static void Validate(string a)
	{
		if (!ChannelSpec.IsValid(a))
		{
			throw new ArgumentException(string.Format(StringTable.DecodeString(2109617060), a));
		}
	}

	public static readonly string[] ValidSpecs = new string[]
	{
		StringTable.DecodeString(2109619565),
		StringTable.DecodeString(2109619353),
		StringTable.DecodeString(2109619339),
		StringTable.DecodeString(2109619380),
		StringTable.DecodeString(2109619366),
		StringTable.DecodeString(2109619411),
		StringTable.DecodeString(2109619395),
		StringTable.DecodeString(2109619442),
		StringTable.DecodeString(2109619454),
		StringTable.DecodeString(2109619436),
		StringTable.DecodeString(2109619230),
		StringTable.DecodeString(2109619208),
		StringTable.DecodeString(2109619238),
		StringTable.DecodeString(2109619283),
		StringTable.DecodeString(2109619272),
		StringTable.DecodeString(2109619296),
		StringTable.DecodeString(2109617045),
		StringTable.DecodeString(2109617075)
	};
}
