/*
 * Handles the server-certificate and key steps of a handshake for one numeric mode. The
 * constructor chooses a certificate codec by mode, and accepts only modes 3, 5, 7, 9 and 11. The
 * certificate step fills certificate and then either the key and stream or a codec check. The key
 * exchange uses keyHandle and writes signature through Sign or mdr(Stream). A signer node passed
 * to mdr(ValueNode) takes priority in Finish. Finish needs either a signer or a signature, so at
 * least one of those steps must run first. Steps that a mode forbids throw ProtocolException2 with
 * a numeric code.
 */
using System;
using System.Collections;
using System.IO;

internal class ResponseHandler : bdh
{
	protected IDataTransform codec;

	protected KeyValidator keyProvider;

	protected CodeSpec keyHandle;

	protected FlaggedEquatable certificate;

	protected ifd signer;

	protected Bitmap2 signature;

	protected PixelSource2 stream;

	public ResponseHandler(int mode, IList items, KeyValidator validator, CodeSpec key)
		: base(mode, items)
	{
		// Modes 7, 9 and 11 have no codec, which makes the certificate step take the key from the
		// certificate itself.
		switch (mode)
		{
		case 7:
		case 9:
		case 11:
			codec = null;
			break;
		case 5:
			codec = new cwq();
			break;
		case 3:
			codec = new izu();
			break;
		default:
			throw new InvalidOperationException(StringPool.Lookup(-188382762));
		}

		keyProvider = validator;
		keyHandle = key;
	}

	public override void mdo(BaseMessage message)
	{
		base.mdo(message);
		if (codec != null)
		{
			codec.Write(message);
		}
	}

	public override void mdo()
	{
		// Only mode 11 may skip this step; other modes reject it with error 10.
		if (yeh != 11)
		{
			throw new ProtocolException2(10);
		}
	}

	/// <summary>
	/// Parses the first certificate in the list; an empty list, or a parse failure, throws. With no
	/// codec, the certificate must be a PixelSource2, whose key replaces keyHandle and the
	/// converter is marked with 8. With a codec, the codec must accept it and the converter is
	/// marked with 128.
	/// </summary>
	public override void mdo(ItemCollection12 items)
	{
		if (yeh == 11)
		{
			throw new ProtocolException2(10);
		}

		if (items.IsEmpty())
		{
			throw new ProtocolException2(42);
		}

		Converter2 converter = items.GetItem(0);
		ExtensionData extensionData = converter.bfod();
		try
		{
			certificate = hce.bjgh(extensionData);
		}
		catch (Exception ex)
		{
			throw new ProtocolException2(43, ex);
		}

		if (codec == null)
		{
			try
			{
				stream = (PixelSource2)certificate;
				keyHandle = stream.bldm();
			}
			catch (InvalidCastException ex2)
			{
				throw new ProtocolException2(46, ex2);
			}

			StreamIO.azdz(converter, 8);
		}
		else
		{
			if (!codec.IsValid(certificate))
			{
				throw new ProtocolException2(46);
			}

			StreamIO.azdz(converter, 128);
		}

		base.mdo(items);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsSignable()
	{
		int num = yeh;
		if (num == 3 || num == 5 || num == 11)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns null for modes that cannot sign. Otherwise it writes the exchange bytes to a fresh
	/// memory stream, returns them, and keeps the result in signature for Finish.
	/// </summary>
	public override byte[] Sign()
	{
		if (!IsSignable())
		{
			return null;
		}

		MemoryStream memoryStream = new MemoryStream();
		signature = KeyHelper.SendAndRead(yej.Random(), keyHandle, memoryStream);
		return memoryStream.ToArray();
	}

	/// <summary>
	/// Reads a key that keyProvider verifies, then a name, and builds stream from the two. Only
	/// modes 3, 5 and 11 reach this step.
	/// </summary>
	public override void ReadFrom(Stream input)
	{
		if (!IsSignable())
		{
			throw new ProtocolException2(10);
		}

		keyHandle = KeyHelper.ReadVerifiedKey(keyProvider, input);
		stream = new PixelSource2(KeyHelper.ReadName(input), keyHandle);
	}

	public override void mdo(DataPacket packet)
	{
		if (yeh == 11)
		{
			throw new ProtocolException2(40);
		}

		byte[] payload = packet.GetPayload();
		byte code;
		for (int i = 0; i < payload.Length; i++)
		{
			code = payload[i];
			// The unsigned cast folds both checks into one: code - 1 ≤ 3 only for 1 to 4, and 0
			// wraps to a large value. So every payload byte must be 1, 2, 3, 4 or 64.
			if ((uint)(code - 1) > 3u && code != 64)
			{
				throw new ProtocolException2(47);
			}
		}
	}

	public override void mdr(ValueNode node)
	{
		if (yeh == 11)
		{
			throw new ProtocolException2(80);
		}

		// An ifd is kept as the signer. Any other IDigestProvider is accepted but not stored,
		// which leaves Finish to rely on signature.
		if (node is ifd)
		{
			signer = (ifd)node;
		}
		else if (!(node is IDigestProvider))
		{
			throw new ProtocolException2(80);
		}
	}

	public override void mdr(Stream input)
	{
		// Reads the result only when no signer was set.
		if (signer == null)
		{
			signature = KeyHelper.ReadResult(yej.Random(), keyHandle, input);
		}
	}

	public override void mdr(ItemCollection12 items)
	{
		if (yeh == 11)
		{
			throw new ProtocolException2(10);
		}
	}

	public override void mds(Stream input)
	{
		// Keeps a stream that already exists, such as one from ReadFrom or the certificate step,
		// and reads a name only when none does.
		if (stream == null)
		{
			stream = new PixelSource2(KeyHelper.ReadName(input), keyHandle);
		}
	}

	public override byte[] Finish()
	{
		if (signer != null)
		{
			return signer.bjzf(stream);
		}

		if (signature != null)
		{
			return KeyHelper.Serialize(stream, signature);
		}

		throw new ProtocolException2(80);
	}
}
