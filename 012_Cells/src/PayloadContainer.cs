/*
 * Checks protocol inputs in turn and throws ProtocolException2 with a numeric code on each
 * rejection. The items overload reads key info from the first item, rejects it when its flag is
 * set and checks key usage. The mdr and mds stream overloads fill the payload, which mdt hands out
 * once.
 */
using System;
using System.IO;

internal sealed class PayloadContainer : bdh
{
	protected FlaggedEquatable KeyInfo;

	protected KeyHolder Cipher;

	protected ITransformer KeyData;

	protected byte[] payload;

	public override void mdo()
	{
		throw new ProtocolException2(10);
	}

	public override void mdo(ValueNode node)
	{
		if (!(node is ITransformer))
		{
			throw new ProtocolException2(80);
		}
		this.mdo(node.Algorithm());
		this.KeyData = (ITransformer)(object)node;
	}

	public override void mdo(ItemCollection12 items)
	{
		if (items.IsEmpty())
		{
			throw new ProtocolException2(42);
		}
		Converter2 first = items.GetItem(0);
		ExtensionData extension = first.bfod();
		try
		{
			this.KeyInfo = hce.bjgh(extension);
		}
		catch (Exception innerException)
		{
			throw new ProtocolException2(43, innerException);
		}
		if (this.KeyInfo.GetFlag())
		{
			throw new ProtocolException2(80);
		}
		this.Cipher = this.ValidateKeyUsage((KeyHolder)(object)this.KeyInfo);
		StreamIO.azdz(first, 32);
		base.mdo(items);
	}

	public override void mdo(DataPacket packet)
	{
		byte[] values = packet.GetPayload();
		for (int i = 0; i < values.Length; i++)
		{
			byte value = values[i];
			// Only bytes 1, 2 and 64 are accepted, and any other byte fails with code 47; an empty
			// array passes.
			if (value != 1 && value != 2 && value != 64)
			{
				throw new ProtocolException2(47);
			}
		}
	}

	public override void mdr(ValueNode node)
	{
		if (!(node is IDigestProvider))
		{
			throw new ProtocolException2(80);
		}
	}

	public override void mdr(Stream input)
	{
		this.payload = emd.attf(this.yej, this.Cipher, input);
	}

	public override void mds(Stream input)
	{
		byte[] data;
		// A check on yej decides whether the whole stream is read or azeg reads it.
		if (StreamIO.azdz(this.yej))
		{
			data = StreamHelpers.ReadAllBytes(input);
		}
		else
		{
			data = StreamIO.azeg(input);
		}
		this.payload = this.KeyData.Transform(data);
	}

	public override byte[] mdt()
	{
		if (this.payload == null)
		{
			throw new ProtocolException2(80);
		}
		// The payload is cleared after it is returned, so a second call without a new payload
		// throws.
		byte[] result = this.payload;
		this.payload = null;
		return result;
	}

	protected KeyHolder ValidateKeyUsage(KeyHolder key)
	{
		if (!key.abmz().anwi(2))
		{
			throw new ProtocolException2(47);
		}
		return key;
	}
}
