/*
 * Converts a key object into an ExtensionData pair: an Algorithm (identifier plus parameters) and
 * an encoded value, with the layout chosen from the key's runtime type. Encode checks the key
 * types in a fixed order and returns from the first match, so a key matching several checks takes
 * the earliest branch. Coordinates and integers are written least-significant byte first by the
 * two WriteLittleEndian helpers, which fill buffers that Encode allocates zero-initialized.
 */
using System;

internal sealed class KeyEncoder
{
	/// <summary>
	/// Throws ArgumentNullException for null and ArgumentException when GetFlag is true. When no
	/// type check matches, it throws an ArgumentException that names the key's type.
	/// </summary>
	public static ExtensionData Encode(FlaggedEquatable key)
	{
		if (key == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188450340));
		}
		if (key.GetFlag())
		{
			throw new ArgumentException(StringPool.Lookup(-188450399), StringPool.Lookup(-188450415));
		}
		if (key is OwnerKey)
		{
			OwnerKey ownerKey = (OwnerKey)key;
			ContextInfo context = ownerKey.GetContext();
			SerializableBase parameters = new ContextParameters(context.GetFirstParameter(), context.GetSecondParameter()).GetIdentity();
			SerializableBase value = new Header(ownerKey.GetOwner());
			return new ExtensionData(new Algorithm(StringTags.tagTwelve, parameters), value);
		}
		if (key is ParameterizedKey)
		{
			ParameterizedKey parameterizedKey = (ParameterizedKey)key;
			Key keyParameters = parameterizedKey.GetParameters();
			// A null parameter Key leaves the Algorithm parameters null instead of throwing.
			SerializableBase parameters2 = (keyParameters == null) ? null : new TripleValue(keyParameters.GetFirst(), keyParameters.GetSecond(), keyParameters.GetThird()).GetIdentity();
			SerializableBase value2 = new Header(parameterizedKey.GetKeyValue());
			return new ExtensionData(new Algorithm(PropertyPathTable.SecondPathRoot, parameters2), value2);
		}
		if (key is PixelSource2)
		{
			PixelSource2 pixelSource = (PixelSource2)key;
			CodeSpec codeSpec = pixelSource.GetCodeSpec();
			SerializableBase parameters3 = new FieldParameters(codeSpec.GetField(), codeSpec.GetLower(), codeSpec.GetStop()).GetIdentity();
			SerializableBase value3 = new Header(pixelSource.GetData());
			return new ExtensionData(new Algorithm(pixelSource.GetAlgorithmId(), parameters3), value3);
		}
		if (key is KeyHolder)
		{
			KeyHolder keyHolder = (KeyHolder)key;
			SerializableBase parameters4 = Defaults.EmptyParameters;
			SerializableBase value4 = new KeyValueSet(keyHolder.GetFirstValue(), keyHolder.GetSecondValue()).GetIdentity();
			return new ExtensionData(new Algorithm(ResourceKeys.KeyAlgorithmId, parameters4), value4);
		}
		if (key is KeyedAlgorithm)
		{
			KeyedAlgorithm keyedAlgorithm = (KeyedAlgorithm)key;
			if (keyedAlgorithm.GetParameters() is NamedParameters)
			{
				NamedParameters namedParameters = (NamedParameters)keyedAlgorithm.GetParameters();
				BigNumber2 x = keyedAlgorithm.GetKey().GetX().ToBigNumber();
				BigNumber2 y = keyedAlgorithm.GetKey().GetY().ToBigNumber();
				// The bit length of X picks the buffer. Above 256 bits gives 128 bytes with Y at
				// offset 64; otherwise it is 64 bytes with Y at offset 32, so each coordinate
				// fills exactly half.
				bool flag = x.GetBitLength() > 256;
				ServicePair servicePair = new ServicePair(namedParameters.GetPublicKeySet(), namedParameters.GetDigestSet(), namedParameters.GetCipherSet());
				int size;
				int offset;
				ObjectIdentifier algorithmId;
				if (flag)
				{
					size = 128;
					offset = 64;
					algorithmId = NodeKeys.BaseChildKeyF;
				}
				else
				{
					size = 64;
					offset = 32;
					algorithmId = NodeKeys.BaseChildKeyE;
				}
				byte[] array = new byte[size];
				// Example: with a 256-bit X, bytes 0–31 hold X least-significant byte first, and
				// bytes 32–63 hold Y the same way.
				KeyEncoder.WriteLittleEndian(array, size / 2, 0, x);
				KeyEncoder.WriteLittleEndian(array, size / 2, offset, y);
				return new ExtensionData(new Algorithm(algorithmId, servicePair), new AsnOctetString(array));
			}
			if (keyedAlgorithm.GetAlgorithmName() == StringPool.Lookup(-188288968))
			{
				// This branch and the ScalarKey branch both require a parameter set and throw a
				// StreamUtil error without one.
				if (keyedAlgorithm.GetParameterSet() == null)
				{
					throw StreamUtil.CreateError(StringPool.Lookup(-188364663));
				}
				// The point is normalized before X and Y are read. Each coordinate is written at
				// offset 0 or 32 using only its own byte length, so a shorter value leaves zero
				// bytes at the high end of its 32-byte half.
				IPoint point = keyedAlgorithm.GetKey().Normalize();
				BigNumber2 x2 = point.GetX().ToBigNumber();
				BigNumber2 y2 = point.GetY().ToBigNumber();
				byte[] array2 = new byte[64];
				KeyEncoder.WriteLittleEndian(array2, 0, x2);
				KeyEncoder.WriteLittleEndian(array2, 32, y2);
				ServicePair servicePair2 = new ServicePair(keyedAlgorithm.GetParameterSet(), ByteTokens.DigestParameters);
				return new ExtensionData(new Algorithm(ByteTokens.PointKeyAlgorithm, servicePair2.GetIdentity()), new AsnOctetString(array2));
			}
			else
			{
				EncodedWrapper objectToEncrypt;
				// Without a parameter set, the curve, base point, order, cofactor and seed are
				// encoded explicitly instead.
				if (keyedAlgorithm.GetParameterSet() == null)
				{
					CurveParameters2 curve = keyedAlgorithm.GetParameters();
					objectToEncrypt = new EncodedWrapper(new KeyDescriptor(curve.GetCurve(), curve.GetBasePoint(), curve.GetOrder(), curve.GetCofactor(), curve.GetSeed()));
				}
				else
				{
					objectToEncrypt = new EncodedWrapper(keyedAlgorithm.GetParameterSet());
				}
				byte[] save = keyedAlgorithm.GetKey().GetEncoded(false);
				return new ExtensionData(new Algorithm(PropertyPathTable.PathRootThreeOne, objectToEncrypt.GetIdentity()), save);
			}
		}
		else
		{
			if (key is ScalarKey)
			{
				ScalarKey scalarKey = (ScalarKey)key;
				if (scalarKey.GetParameterSet() == null)
				{
					throw StreamUtil.CreateError(StringPool.Lookup(-188364663));
				}
				// Reverses the unsigned byte array so the least significant byte comes first; for
				// example, 01 02 03 becomes 03 02 01.
				byte[] array3 = scalarKey.GetBounds().ToUnsignedByteArray();
				byte[] array4 = new byte[array3.Length];
				for (int i = 0; i != array4.Length; i++)
				{
					array4[i] = array3[array3.Length - 1 - i];
				}
				ServicePair servicePair3 = new ServicePair(scalarKey.GetParameterSet(), ByteTokens.DigestParameters);
				return new ExtensionData(new Algorithm(ByteTokens.IntegerKeyAlgorithm, servicePair3.GetIdentity()), new AsnOctetString(array4));
			}
			if (key is FixedRecord)
			{
				FixedRecord fixedRecord = (FixedRecord)key;
				return new ExtensionData(new Algorithm(CodecTokens.FixedRecordId), fixedRecord.ToArray());
			}
			if (key is KeyHandle2)
			{
				KeyHandle2 keyHandle = (KeyHandle2)key;
				return new ExtensionData(new Algorithm(CodecTokens.KeyHandleId), keyHandle.GetBytes());
			}
			if (key is Verifier)
			{
				Verifier verifier = (Verifier)key;
				return new ExtensionData(new Algorithm(CodecTokens.VerifierId), verifier.GetBytes());
			}
			if (key is FixedBlock)
			{
				FixedBlock fixedBlock = (FixedBlock)key;
				return new ExtensionData(new Algorithm(CodecTokens.FixedBlockId), fixedBlock.Clone());
			}
			throw new ArgumentException(StringPool.Lookup(-188450406) + StreamUtil.GetTypeName(key));
		}
	}

	/// <summary>
	/// Writes the value's significant bytes, reversed, starting at offset; the code treats the last
	/// byte of ToByteArray as least significant. The count comes from the bit length, so a 255-bit
	/// value writes 32 bytes and any extra leading array byte is skipped. A zero value writes
	/// nothing.
	/// </summary>
	private static void WriteLittleEndian(byte[] buffer, int offset, BigNumber2 number)
	{
		byte[] array = number.ToByteArray();
		int num = (number.GetBitLength() + 7) / 8;
		for (int i = 0; i < num; i++)
		{
			buffer[offset + i] = array[array.Length - 1 - i];
		}
	}

	/// <summary>
	/// Writes exactly length bytes, reversed, at offset. A shorter array is first left-padded with
	/// zeros to length. A longer one contributes only its last length bytes, so a 33-byte array for
	/// length 32 loses its first byte.
	/// </summary>
	private static void WriteLittleEndian(byte[] buffer, int length, int offset, BigNumber2 number)
	{
		byte[] array = number.ToByteArray();
		if (array.Length < length)
		{
			byte[] array2 = new byte[length];
			Array.Copy(array, 0, array2, array2.Length - array.Length, array.Length);
			array = array2;
		}
		for (int i = 0; i != length; i++)
		{
			buffer[offset + i] = array[array.Length - 1 - i];
		}
	}
}
