/*
 * Feeds data into a signer built from an EncodedRecord and checks a signature with it.
 * InitializeSigner must run before any write. It creates the signer from the record's flags and
 * status, initialises it with the bundle's public key, and resets the line-ending state. When the
 * record's index is 1, writes are canonicalised, so each CR, LF or CRLF reaches the signer as
 * CRLF; otherwise bytes pass straight through. SignData adds the packet's signed content and
 * returns the verification result. The remaining accessors read from the record, and ToByteArray
 * and WriteTo serialise the record.
 */
using System;
using System.IO;
using System.Linq;

internal sealed class SignatureStreamWriter {
	private EncodedRecord record;
	private int mode;
	private IBufferWriter3 signer;
	private byte lastByte;

	internal SignatureStreamWriter(EncodedRecord record) {
		this.record = record;
		mode = record.GetIndex();
	}

	public void InitializeSigner(KeyBundle keys) {
		lastByte = 0;
		try {
			signer = MacFactory.CreateWriter(KeyBuilder.Build(record.GetFlags(), record.GetStatus()));
		} catch (Exception arg) {
			throw new NestedException("can't set up signature object.", arg);
		}
		try {
			signer.Init(false, (ICipherParameters)keys.GetPublicKey());
		} catch (InvalidKeyException2 innerException) {
			throw new NestedException("invalid key.", innerException);
		}
	}

	public void WriteByte(byte value) {
		if (mode == 1) {
			WriteCanonicalByte(value);
		} else {
			signer.Update(value);
		}
	}

	private void WriteCanonicalByte(byte value) {
		if (value == 13) {
			WriteLineEnding();
		} else if (value == 10) {
			// An LF right after a CR is dropped because the CR already wrote CRLF. For example,
			// bytes a,13,10,10 reach the signer as a,13,10,13,10.
			if (lastByte != 13) {
				WriteLineEnding();
			}
		} else {
			signer.Update(value);
		}
		lastByte = value;
	}

	private void WriteLineEnding() {
		signer.Update((byte)13);
		signer.Update((byte)10);
	}

	public void WriteBytes(byte[] data) {
		if (mode == 1) {
			for (int i = 0; i != data.Length; i++) {
				WriteCanonicalByte(data[i]);
			}
		} else {
			signer.BlockUpdate(data, 0, data.Length);
		}
	}

	public void WriteBytesRange(byte[] data, int offset, int count) {
		if (mode == 1) {
			int end = offset + count;
			for (int i = offset; i != end; i++) {
				WriteCanonicalByte(data[i]);
			}
		} else {
			signer.BlockUpdate(data, offset, count);
		}
	}

	public bool SignData(Packet packet) {
		byte[] content = packet.GetSignedContent();
		// The signed content is passed raw, with no canonicalisation, even in mode 1.
		signer.BlockUpdate(content, 0, content.Length);
		return signer.VerifySignature(packet.GetSignature());
	}

	public long GetLength() {
		return record.GetTimestamp();
	}

	public int GetBlockSize() {
		return record.GetIndex();
	}

	public CipherParameters2 GetKey() {
		return record.GetStatus();
	}

	public CipherMode2 GetParameters() {
		return record.GetFlags();
	}

	public byte[] ToByteArray() {
		MemoryStream memoryStream = new MemoryStream();
		WriteTo(memoryStream);
		return memoryStream.ToArray();
	}

	public void WriteTo(Stream stream) {
		ByteWriter writer = ByteWriter.Create(stream);
		writer.Write(record);
	}
}
