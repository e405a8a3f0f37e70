/*
 * Matches items against a fixed string. An item whose o() is false always matches, and wQa1RIb
 * stores the string into it through A.
 */
using ZenbeMex.Drawing;
using ZenbeMex.Fonts;
using ZenbeMex.Internal;

namespace ZenbeMex.Internal;

internal sealed class DefaultStringMatcher : wQa
{
	private readonly string value;

	bool wQa.wQa1RIa(QQa item)
	{
		if (item.o())
		{
			return value == item.z();
		}
		return true;
	}

	void wQa.wQa1RIb(QQa item)
	{
		if (!item.o())
		{
			item.A(value);
		}
	}

	internal DefaultStringMatcher(string value)
	{
		this.value = value;
	}
}
