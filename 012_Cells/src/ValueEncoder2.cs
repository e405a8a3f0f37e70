/*
 * Wraps a key object in an EncryptedDataInfo. It tests the object's runtime type in a fixed order
 * and, for the first match, builds an Algorithm identifier and an encoded body, passing the
 * optional attributes through in most branches. EncodeChars instead builds a cipher from a blob's
 * algorithm and a char array, and runs it over the blob's payload. CopyReversed serves one curve
 * branch by writing a number's bytes in reverse order, padded to a fixed length.
 */
using System;

internal sealed class ValueEncoder2
{
	public static EncryptedDataInfo Encode(FlaggedEquatable star)
	{
		return ValueEncoder2.Encode(star, null);
	}

	public static EncryptedDataInfo Encode(FlaggedEquatable star, AttributeSet2 attributes)
	{
		if (star == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188364606));
		}
		// Only objects whose GetFlag returns true are accepted; all others raise an
		// ArgumentException.
		if (!star.GetFlag())
		{
			throw new ArgumentException(StringPool.Lookup(-188364585), StringPool.Lookup(-188364668));
		}
		// The type tests run in order, so an object that matches several types is handled by the
		// first matching branch.
		if (star is KeyedReference)
		{
			KeyedReference keyedReference = (KeyedReference)star;
			ContextInfo contextInfo = keyedReference.bxoc();
			return new EncryptedDataInfo(new Algorithm(StringTags.tagTwelve, (SerializableBase)new cid(contextInfo.lgo(), contextInfo.lgp()).GetIdentity()), (SerializableBase)new Header(keyedReference.Key()), attributes);
		}
		if (star is BoundKey)
		{
			BoundKey boundKey = (BoundKey)star;
			Key key = boundKey.sle();
			return new EncryptedDataInfo(new Algorithm(PropertyPathTable.SecondPathRoot, (SerializableBase)new TripleValue(key.anqn(), key.anqo(), key.anqp()).GetIdentity()), (SerializableBase)new Header(boundKey.GetKey2()), attributes);
		}
		if (star is Bitmap2)
		{
			Bitmap2 bitmap = (Bitmap2)star;
			fcf fcf = new fcf(bitmap.bldm().bvgq(), bitmap.bldm().bvgr(), bitmap.bldm().bvgv());
			return new EncryptedDataInfo(new Algorithm(bitmap.bldn(), (SerializableBase)fcf.GetIdentity()), (SerializableBase)new Header(bitmap.mtz()), attributes);
		}
		if (star is KeyHolder)
		{
			Algorithm item = new Algorithm(ResourceKeys.aimn, (SerializableBase)Defaults.kdx);
			DataSequence sequence;
			// CompositeKey3 is tested inside the KeyHolder branch and supplies all eight values. A
			// plain KeyHolder fills the six other slots with BigNumber2.anuz.
			if (star is CompositeKey3)
			{
				CompositeKey3 compositeKey = (CompositeKey3)star;
				sequence = new DataSequence(compositeKey.abmy(), compositeKey.KeyFirst(), compositeKey.abmz(), compositeKey.KeySecond(), compositeKey.KeyThird(), compositeKey.KeyFourth(), compositeKey.KeyFifth(), compositeKey.KeySixth());
			}
			else
			{
				KeyHolder keyHolder = (KeyHolder)star;
				sequence = new DataSequence(keyHolder.abmy(), BigNumber2.anuz, keyHolder.abmz(), BigNumber2.anuz, BigNumber2.anuz, BigNumber2.anuz, BigNumber2.anuz, BigNumber2.anuz);
			}
			return new EncryptedDataInfo(item, (SerializableBase)sequence.GetIdentity(), attributes);
		}
		if (star is Endpoint)
		{
			Endpoint endpoint = (Endpoint)star;
			DerBitString bitString = new DerBitString(EcKeyPairGenerator.ConvertToKeyPair(endpoint).bmrv().nvx(false));
			CurveParameters2 curve = endpoint.auec();
			if (curve is gbb)
			{
				gbb gbb = (gbb)curve;
				ServicePair servicePair = new ServicePair(gbb.bdmp(), gbb.bdmq(), gbb.bdmr());
				// The length depends on ztk's anwa: above 256 selects 64 bytes and NodeKeys.abia,
				// otherwise 32 bytes and NodeKeys.BaseChildKeyE, so 256 gives 32. This return does
				// not pass attributes.
				bool flag = endpoint.ztk().anwa() > 256;
				ObjectIdentifier identifier = flag ? NodeKeys.abia : NodeKeys.BaseChildKeyE;
				int num = flag ? 64 : 32;
				byte[] array = new byte[num];
				ValueEncoder2.CopyReversed(array, num, 0, endpoint.ztk());
				return new EncryptedDataInfo(new Algorithm(identifier, (SerializableBase)servicePair), (SerializableBase)new AsnOctetString(array));
			}
			int num2 = curve.cagz().anwa();
			Algorithm algorithm;
			TaggedSequence sequence;
			// When aueb equals the pooled name, aued must be set, or a not-implemented exception
			// is thrown. The sequence then carries no parameters and the algorithm holds a
			// ServicePair.
			if (endpoint.aueb() == StringPool.Lookup(-188288968))
			{
				if (endpoint.aued() == null)
				{
					throw StreamUtil.CreateNotImplemented(StringPool.Lookup(-188364663));
				}
				ServicePair servicePair2 = new ServicePair(endpoint.aued(), ByteTokens.byxc);
				algorithm = new Algorithm(ByteTokens.bywz, (SerializableBase)servicePair2);
				sequence = new TaggedSequence(num2, endpoint.ztk(), bitString, (SerializableBase)null);
			}
			else
			{
				EncodedWrapper wrapper;
				// Without aued, the curve values from cagx to cahc are wrapped, and the same
				// wrapper goes into both the sequence and the algorithm.
				if (endpoint.aued() == null)
				{
					wrapper = new EncodedWrapper(new KeyDescriptor(curve.cagx(), curve.cagy(), curve.cagz(), curve.caha(), curve.cahc()));
				}
				else
				{
					wrapper = new EncodedWrapper(endpoint.aued());
				}
				sequence = new TaggedSequence(num2, endpoint.ztk(), bitString, (SerializableBase)wrapper);
				algorithm = new Algorithm(PropertyPathTable.PathRootThreeOne, (SerializableBase)wrapper);
			}
			return new EncryptedDataInfo(algorithm, (SerializableBase)sequence, attributes);
		}
		if (star is DataField)
		{
			DataField dataField = (DataField)star;
			if (dataField.vep() == null)
			{
				throw StreamUtil.CreateNotImplemented(StringPool.Lookup(-188364663));
			}
			// The spec bytes are copied into a new array of the same length in reverse order.
			byte[] array2 = dataField.GetSpec().anwf();
			byte[] array3 = new byte[array2.Length];
			for (int i = 0; i != array3.Length; i++)
			{
				array3[i] = array2[array2.Length - 1 - i];
			}
			ServicePair servicePair3 = new ServicePair(dataField.vep(), ByteTokens.byxc, (ObjectIdentifier)null);
			return new EncryptedDataInfo(new Algorithm(ByteTokens.bywy, (SerializableBase)servicePair3.GetIdentity()), (SerializableBase)new AsnOctetString(array3), attributes);
		}
		// The remaining branches differ only in the identifier, the byte source and the fourth
		// argument each object supplies.
		if (star is KeyBlock)
		{
			KeyBlock keyBlock = (KeyBlock)star;
			return new EncryptedDataInfo(new Algorithm(CodecTokens.bmwz), (SerializableBase)new AsnOctetString(keyBlock.ToArray()), attributes, keyBlock.ToBlob().ancg());
		}
		if (star is KeyBlock2)
		{
			KeyBlock2 keyBlock2 = (KeyBlock2)star;
			return new EncryptedDataInfo(new Algorithm(CodecTokens.bmwy), (SerializableBase)new AsnOctetString(keyBlock2.GetKeyCopy()), attributes, keyBlock2.GetKeyHandle().budh());
		}
		if (star is Signer)
		{
			Signer signer = (Signer)star;
			return new EncryptedDataInfo(new Algorithm(CodecTokens.bmxb), (SerializableBase)new AsnOctetString(signer.auwi()), attributes, signer.auwj().aarx());
		}
		if (star is xg)
		{
			xg xg = (xg)star;
			return new EncryptedDataInfo(new Algorithm(CodecTokens.bmxa), (SerializableBase)new AsnOctetString(xg.pyh()), attributes, xg.pyi().beag());
		}
		// Any other type ends in an ArgumentException that includes the type's name.
		throw new ArgumentException(StringPool.Lookup(-188363915) + StreamUtil.GetTypeName(star));
	}

	public static EncryptedDataInfo EncodeChars(char[] data, IBinaryBlob blob)
	{
		// Passes false for the flag.
		return ValueEncoder2.EncodeChars(data, false, blob);
	}

	public static EncryptedDataInfo EncodeChars(char[] data, bool flag, IBinaryBlob blob)
	{
		// The algorithm must produce a BlockCipher4. The parameters are derived from the same
		// algorithm together with data and flag, mjs is called with false, and the output of mjt
		// on the payload goes to FromObject.
		Algorithm algorithm = blob.GetKey();
		BlockCipher4 cipher = ebm.aqxq(algorithm) as BlockCipher4;
		if (cipher == null)
		{
			throw new Exception(StringPool.Lookup(-188353416) + algorithm.GetIdentifier());
		}
		CipherParameters parameters = ebm.aqxq(algorithm, data, flag);
		cipher.mjs(false, parameters);
		return EncryptedDataInfo.FromObject(cipher.mjt(blob.GetPayload()));
	}

	/// <summary>
	/// Takes the anwe bytes and left-pads them with zeros to count if they are shorter, then writes
	/// the last count bytes from offset in reverse order. Example: {1,2} with count 4 becomes
	/// {0,0,1,2} and is written as {2,1,0,0}.
	/// </summary>
	private static void CopyReversed(byte[] result, int count, int offset, BigNumber2 num)
	{
		byte[] array = num.anwe();
		if (array.Length < count)
		{
			byte[] array2 = new byte[count];
			Array.Copy(array, 0, array2, array2.Length - array.Length, array.Length);
			array = array2;
		}
		for (int i = 0; i != count; i++)
		{
			result[offset + i] = array[array.Length - 1 - i];
		}
	}
}
