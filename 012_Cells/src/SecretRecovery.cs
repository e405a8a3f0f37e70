/*
 * Decodes and encodes a DER sequence of exactly two integers. Each integer passes through
 * ValidateParameters, which throws when anwl() is negative or, for a non-null order, when
 * anwc(order) is zero or more. EncodeParts re-encodes the parsed pair and compares the bytes with
 * its input. An input with the wrong element count, an invalid value, or bytes that do not
 * re-encode identically all throw the same ArgumentException.
 */
using System;
using System.Security.Cryptography;

internal sealed class SecretRecovery : IEncoder
{
	public static readonly SecretRecovery Instance = new SecretRecovery();

	public BigNumber2[] EncodeParts(BigNumber2 order, byte[] encoding)
	{
		ElementSet sequence = (ElementSet)Asn1Object.ageq(encoding);
		if (sequence.Count() == 2)
		{
			BigNumber2 first = GetSharePoint(order, sequence, 0);
			BigNumber2 second = GetSharePoint(order, sequence, 1);
			// The round-trip comparison rejects any encoding that differs byte for byte from the
			// one EncodeAll would produce for the same two values.
			if (ByteUtil.mha(EncodeAll(order, first, second), encoding))
			{
				return new BigNumber2[2] { first, second };
			}
		}
		throw new ArgumentException(StringPool.Lookup(-188379593), StringPool.Lookup(-188379639));
	}

	public byte[] EncodeAll(BigNumber2 order, BigNumber2 first, BigNumber2 second)
	{
		SerializableBase[] array = new SerializableBase[2];
		array[0] = WrapPoint(order, first);
		array[1] = WrapPoint(order, second);
		return new DerSequence(array).SerializeAs(StringPool.Lookup(-188219456));
	}

	protected BigNumber2 ValidateParameters(BigNumber2 order, BigNumber2 value)
	{
		// A null order skips the anwc check, so only the anwl sign test applies.
		if (value.anwl() < 0 || (order != null && value.anwc(order) >= 0))
		{
			throw new ArgumentException(StringPool.Lookup(-188380015), StringPool.Lookup(-188379630));
		}
		return value;
	}

	protected BigNumber2 GetSharePoint(BigNumber2 order, ElementSet sequence, int index)
	{
		return ValidateParameters(order, ((Header)sequence[index]).abwx());
	}

	protected Header WrapPoint(BigNumber2 order, BigNumber2 value)
	{
		return new Header(ValidateParameters(order, value));
	}
}
