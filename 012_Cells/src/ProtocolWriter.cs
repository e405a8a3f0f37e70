using System;
using System.IO;

/// <summary>
/// Feeds bytes into a verifying sink and checks them against the signature held by the wrapped
/// message.
/// </summary>
internal sealed class ProtocolWriter
{
	private readonly Message2 message;

	private readonly int signatureType;

	private readonly Extension extension;

	private ByteSink sink;

	private byte lastByte;

	internal ProtocolWriter(Message2 msg, Extension security)
	{
		if (msg == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188292196));
		}
		this.message = msg;
		// Captured once, so the line-ending mode below stays fixed for this writer.
		this.signatureType = this.message.aklr();
		this.extension = security;
	}

	private static Message2 ToMessage(ContainerItem P_0)
	{
		if (P_0 is Message2)
		{
			return (Message2)P_0;
		}
		throw new IOException(StringPool.Lookup(-188311970) + ((P_0 == null) ? null : P_0.ToString()));
	}

	private void InitSink()
	{
		this.sink = CipherFactory3.bfve(ParameterBuilder.bzrj(this.message.aklu(), this.message.aklv()));
	}

	public int GetStatus()
	{
		return this.message.aklq();
	}

	public Certificate GetCertificate()
	{
		return this.message.aklu();
	}

	public HashAlgorithmId GetKeyPair()
	{
		return this.message.aklv();
	}

	public bool IsSupported()
	{
		return ProtocolWriter.IsSupportedType(this.ReadKind());
	}

	public void Write(Payload2 jot_0)
	{
		// Resets line-ending state so a CR from earlier input cannot swallow a leading LF.
		this.lastByte = 0;
		// The sink is created lazily and reused on later calls.
		if (this.sink == null)
		{
			this.InitSink();
		}
		try
		{
			this.sink.Configure(false, (CipherParameters)jot_0.byjt());
		}
		catch (CryptoException ex)
		{
			throw new WrapperException(StringPool.Lookup(-188290149), ex);
		}
	}

	/// <summary>
	/// Write must be called first; before it the sink is null.
	/// </summary>
	public void WriteByte(byte byte_0)
	{
		// Type 1 input is normalized so that CR, LF and CRLF all feed as CRLF.
		if (this.signatureType == 1)
		{
			this.WriteNormalizedByte(byte_0);
		}
		else
		{
			this.sink.AppendByte(byte_0);
		}
	}

	private void WriteNormalizedByte(byte byte_0)
	{
		if (byte_0 != 13)
		{
			if (byte_0 != 10)
			{
				this.sink.AppendByte(byte_0);
			}
			else if (this.lastByte != 13)
			{
				this.WriteLineEnding();
			}
		}
		else
		{
			this.WriteLineEnding();
		}
		// Every byte is remembered, including those that emitted nothing.
		this.lastByte = byte_0;
	}

	private void WriteLineEnding()
	{
		this.sink.AppendByte(13);
		this.sink.AppendByte(10);
	}

	public void WriteBytes(byte[] A_0)
	{
		this.WriteRange(A_0, 0, A_0.Length);
	}

	public void WriteRange(byte[] byte_0, int int_0, int int_1)
	{
		if (this.signatureType == 1)
		{
			int num = int_0 + int_1;
			for (int i = int_0; i != num; i++)
			{
				this.WriteNormalizedByte(byte_0[i]);
			}
		}
		else
		{
			this.sink.AppendBytes(byte_0, int_0, int_1);
		}
	}

	/// <summary>
	/// Appends the message's raw bytes as the trailer and then verifies; call only after all signed
	/// data is written.
	/// </summary>
	public bool Flush()
	{
		byte[] array = this.GetRawBytes();
		this.sink.AppendBytes(array, 0, array.Length);
		return this.sink.Verify(this.GetSignature());
	}

	/// <summary>
	/// One tag byte, then a four-byte big-endian length; 300 bytes give 00 00 01 2C.
	/// </summary>
	private void WriteBlock(int int_0, byte[] byte_0)
	{
		this.WriteBytes(new byte[]
		{
			(byte)int_0,
			(byte)(byte_0.Length >> 24),
			(byte)(byte_0.Length >> 16),
			(byte)(byte_0.Length >> 8),
			(byte)byte_0.Length
		});
		this.WriteBytes(byte_0);
	}

	/// <summary>
	/// Tag 153 with a two-byte big-endian length; payloads of 65536 bytes or more have their length
	/// truncated.
	/// </summary>
	private void WritePayloadHeader(Payload2 jot_0)
	{
		byte[] array = this.EncodePayload(jot_0);
		this.WriteBytes(new byte[]
		{
			153,
			(byte)(array.Length >> 8),
			(byte)array.Length
		});
		this.WriteBytes(array);
	}

	public bool WriteExtensions(ExtensionProvider bry_0, Payload2 jot_0)
	{
		this.WritePayloadHeader(jot_0);
		try
		{
			MemoryStream memoryStream_ = new MemoryStream();
			Packet2[] array = bry_0.acgr();
			for (int num = 0; num < array.Length; num++)
			{
				array[num].WriteTo(memoryStream_);
			}
			// All packets are buffered so their total length is known before the block header is
			// written.
			this.WriteBlock(209, memoryStream_.ToArray());
		}
		catch (IOException ex)
		{
			throw new WrapperException(StringPool.Lookup(-188292511), ex);
		}
		this.WriteBytes(this.message.aklt());
		return this.sink.Verify(this.GetSignature());
	}

	public bool WriteString(string string_0, Payload2 jot_0)
	{
		this.WritePayloadHeader(jot_0);
		this.WriteBlock(180, Base64Codec.aees(string_0));
		this.WriteBytes(this.message.aklt());
		return this.sink.Verify(this.GetSignature());
	}

	public bool WritePair(Payload2 jot_0, Payload2 jot_1)
	{
		this.WritePayloadHeader(jot_0);
		this.WritePayloadHeader(jot_1);
		this.WriteBytes(this.message.aklt());
		return this.sink.Verify(this.GetSignature());
	}

	public bool SendRequest(Payload2 jot_0)
	{
		// Only kinds 32 and 40 are accepted here; anything else throws before any byte is written.
		if (this.ReadKind() != 32 && this.ReadKind() != 40)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188292531));
		}
		this.WritePayloadHeader(jot_0);
		this.WriteBytes(this.message.aklt());
		return this.sink.Verify(this.GetSignature());
	}

	public int ReadKind()
	{
		return this.message.aklr();
	}

	public long ReadLong()
	{
		return this.message.akls();
	}

	public DateTime ReadTimestamp()
	{
		return this.ConvertTimestamp();
	}

	public DateTime ConvertTimestamp()
	{
		return DateConverter2.atvg(this.message.akma());
	}

	public byte[] GetRawBytes()
	{
		return this.message.aklt();
	}

	public bool HasCertificates()
	{
		return this.message.akly() != null || this.message.aklz() != null;
	}

	public EntryCollection7 GetPrimaryChain()
	{
		return this.ToCollection(this.message.akly());
	}

	public EntryCollection7 GetSecondaryChain()
	{
		return this.ToCollection(this.message.aklz());
	}

	private EntryCollection7 ToCollection(ByteEncodingBase[] tdd_0)
	{
		if (tdd_0 != null)
		{
			return new EntryCollection7(tdd_0);
		}
		return null;
	}

	/// <summary>
	/// One component is used as-is; two are wrapped in a DER sequence. Components beyond the second
	/// are ignored. With no components, the message's stored bytes are used.
	/// </summary>
	public byte[] GetSignature()
	{
		byte[] array = null;
		BitFieldValue[] array2 = this.message.aklw();
		if (array2 != null)
		{
			if (array2.Length == 1)
			{
				array = array2[0].GetBits().anwf();
			}
			else
			{
				try
				{
					array = new DerSequence(new SerializableBase[]
					{
						new Header(array2[0].GetBits()),
						new Header(array2[1].GetBits())
					}).Serialize();
				}
				catch (IOException ex)
				{
					throw new WrapperException(StringPool.Lookup(-188292566), ex);
				}
			}
		}
		else
		{
			array = this.message.aklx();
		}
		return array;
	}

	public byte[] Serialize()
	{
		MemoryStream memoryStream = new MemoryStream();
		this.WriteTo(memoryStream);
		return memoryStream.ToArray();
	}

	public void WriteTo(Stream A_0)
	{
		PacketWriter writer = PacketWriter.ajws(A_0);
		writer.ajwv(this.message);
		// The extension is optional and is written only after the message.
		if (this.extension != null)
		{
			writer.ajwv(this.extension);
		}
	}

	private byte[] EncodePayload(Payload2 jot_0)
	{
		byte[] result = null;
		try
		{
			result = jot_0.byja.miu();
		}
		catch (IOException ex)
		{
			throw new WrapperException(StringPool.Lookup(-188292588), ex);
		}
		return result;
	}

	public static bool IsSupportedType(int int_0)
	{
		// Accepts kinds 16 through 19 inclusive.
		return int_0 >= 16 && int_0 <= 19;
	}
}
