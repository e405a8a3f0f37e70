/*
 * Reads a named-curve key exchange message: a one-byte type, a two-byte curve code, a
 * length-prefixed point and a signature. Every byte before the signature goes through a tee into a
 * hasher that was first fed auxd and then auxe from the context's hash input. The signature is
 * checked against that hash before the point is decoded into publicKey.
 */
using System.IO;

internal sealed class SecureStreamLoader : BlockCipherComponent
{
	public override void Close()
	{
		throw new ErrorWrapper(ErrorCode.UnexpectedMessage);
	}

	public override void WriteStream(Stream stream)
	{
		Stream teeStream;
		IBufferWriter3 hasher;
		DomainParameters domainParameters;
		HashInput hashInput = context.__nbceabc3a7d8105c1f827b213();
		hasher = CreateHasher(keyExchange, hashInput);
		teeStream = new TeeStream2(stream, hasher, null);
		PayloadType payloadType = (PayloadType)BigEndianIO.ReadUInt8(teeStream);
		ResultCode resultCode;
		if (payloadType == PayloadType.NamedCurve)
		{
			resultCode = (ResultCode)BigEndianIO.ReadInt16(teeStream);
			domainParameters = EnumInfoResolver.ResolveInfo(resultCode);
		}
		else
		{
			throw new ErrorWrapper(ErrorCode.HandshakeFailure);
		}
		byte[] pointBytes = BigEndianIO.ReadByteArrayWithByteLength(teeStream);
		// Read from the raw stream rather than the tee, so the signature bytes stay out of the
		// hash they are checked against.
		byte[] signature = BigEndianIO.ReadByteArrayWithIntLength(stream);
		if (!hasher.__n0b479acda7031437dadc0114(signature))
		{
			throw new ErrorWrapper(ErrorCode.BadCertificate);
		}
		EllipticCurvePoint point = domainParameters.GetCurve().__n009dab248bf61663eed7b5d2(pointBytes);
		publicKey = CopyPublicKey(new GostEcPublicKey(point, domainParameters));
	}

	public override void WriteBlock(ItemBundle bundle)
	{
		AttributeFlag[] flagArray = bundle.GetParts();
		// Each flag must be one of the three sign kinds; the first other flag raises
		// IllegalParameter.
		foreach (AttributeFlag flag in flagArray)
		{
			switch (flag)
			{
			case AttributeFlag.RsaSign:
				continue;
			case AttributeFlag.DssSign:
				continue;
			case AttributeFlag.EcdsaSign:
				continue;
			}
			throw new ErrorWrapper(ErrorCode.IllegalParameter);
		}
	}

	public override void WriteHeader(InputItem item)
	{
		if (!(item is IEncoder))
		{
			throw new ErrorWrapper(ErrorCode.InternalError);
		}
	}

	protected IBufferWriter3 CreateHasher(IEncryptor encryptor, HashInput hashInput)
	{
		IBufferWriter3 hasher = encryptor.DeriveKey(certificate);
		hasher.__n0b479acda7031437dadc0114(hashInput.auxd, 0, hashInput.auxd.Length);
		hasher.__n0b479acda7031437dadc0114(hashInput.auxe, 0, hashInput.auxe.Length);
		return hasher;
	}
}
