/*
 * An immutable key made of six big numbers plus two handed to the base holder. The constructor
 * requires each of the six to be non-null with a positive anwl(). Equality and hashing both cover
 * the six values and the two reached through abmz and abmy, so equal keys hash alike.
 */
using System;

internal sealed class CompositeKey3 : KeyHolder
{
	private readonly BigNumber2 keyFirst;

	private readonly BigNumber2 keySecond;

	private readonly BigNumber2 keyThird;

	private readonly BigNumber2 keyFourth;

	private readonly BigNumber2 keyFifth;

	private readonly BigNumber2 keySixth;

	/// <summary>
	/// Arguments are checked from first to sixth, and the first one that fails throws before any
	/// field is set.
	/// </summary>
	public CompositeKey3(BigNumber2 baseFirst, BigNumber2 first, BigNumber2 baseSecond, BigNumber2 second, BigNumber2 third, BigNumber2 fourth, BigNumber2 fifth, BigNumber2 sixth)
		: base(true, baseFirst, baseSecond)
	{
		// Each check gets a parameter name and a detail text from the string pool. Both are used
		// only in the exception that is thrown.
		ValidateArgument(first, StringPool.Lookup(-188367176), StringPool.Lookup(-187751572));
		ValidateArgument(second, StringPool.Lookup(-187791466), StringPool.Lookup(-188367209));
		ValidateArgument(third, StringPool.Lookup(-187831547), StringPool.Lookup(-188370587));
		ValidateArgument(fourth, StringPool.Lookup(-188370581), StringPool.Lookup(-188370574));
		ValidateArgument(fifth, StringPool.Lookup(-188370621), StringPool.Lookup(-188370614));
		ValidateArgument(sixth, StringPool.Lookup(-188370597), StringPool.Lookup(-188370644));
		keyFirst = first;
		keySecond = second;
		keyThird = third;
		keyFourth = fourth;
		keyFifth = fifth;
		keySixth = sixth;
	}

	public BigNumber2 KeyFirst()
	{
		CompositeKey3 key = this;
		BigNumber2 result = key.keyFirst;
		return result;
	}

	public BigNumber2 KeySecond()
	{
		CompositeKey3 key = this;
		BigNumber2 result = key.keySecond;
		return result;
	}

	public BigNumber2 KeyThird()
	{
		CompositeKey3 key = this;
		BigNumber2 result = key.keyThird;
		return result;
	}

	public BigNumber2 KeyFourth()
	{
		CompositeKey3 key = this;
		BigNumber2 result = key.keyFourth;
		return result;
	}

	public BigNumber2 KeyFifth()
	{
		CompositeKey3 key = this;
		BigNumber2 result = key.keyFifth;
		return result;
	}

	public BigNumber2 KeySixth()
	{
		CompositeKey3 key = this;
		BigNumber2 result = key.keySixth;
		return result;
	}

	/// <summary>
	/// Requires another CompositeKey3. Components are compared in a fixed order, and the first
	/// mismatch returns false. Each comparison calls Equals on the other key's value.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (obj == this)
		{
			return true;
		}
		CompositeKey3 other = obj as CompositeKey3;
		if (other == null)
		{
			return false;
		}
		BigNumber2 left = other.KeyFourth();
		BigNumber2 right = keyFourth;
		if (left.Equals(right))
		{
			left = other.KeyFifth();
			right = keyFifth;
			if (left.Equals(right))
			{
				left = other.abmz();
				right = abmz();
				if (left.Equals(right))
				{
					left = other.abmy();
					right = abmy();
					if (left.Equals(right))
					{
						left = other.KeySecond();
						right = keySecond;
						if (left.Equals(right))
						{
							left = other.KeyThird();
							right = keyThird;
							if (left.Equals(right))
							{
								left = other.KeyFirst();
								right = keyFirst;
								if (left.Equals(right))
								{
									left = other.KeySixth();
									right = keySixth;
									return left.Equals(right);
								}
							}
						}
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// XOR of all eight component hashes. The result does not depend on the order of the terms.
	/// </summary>
	public override int GetHashCode()
	{
		int hash = KeyFourth().GetHashCode();
		int hash2 = hash ^ KeyFifth().GetHashCode();
		int hash3 = hash2 ^ abmz().GetHashCode();
		int result = hash3 ^ abmy().GetHashCode() ^ KeySecond().GetHashCode() ^ KeyThird().GetHashCode() ^ KeyFirst().GetHashCode() ^ KeySixth().GetHashCode();
		return result;
	}

	/// <summary>
	/// A null value throws ArgumentNullException. An anwl() of zero or less throws
	/// ArgumentException whose message is a pooled prefix followed by the detail text.
	/// </summary>
	private static void ValidateArgument(BigNumber2 value, string paramName, string detail)
	{
		if (value == null)
		{
			throw new ArgumentNullException(paramName);
		}
		if (value.anwl() <= 0)
		{
			throw new ArgumentException(StringPool.Lookup(-188370629) + detail, paramName);
		}
	}
}
