/*
 * Opens a stream that encrypts what is written to it under a password and frames it in nested
 * writers. OpenEncrypted or OpenEncryptedWithLevel load a builder, OpenWithBuilder derives key
 * material, a binding and cipher parameters from its bytes and asks each producer in ebul for one
 * recipient item, and CreateEncryptingStream writes the content type, version, recipient set and
 * encrypted-data header. It returns an EncryptingStream that holds the open writers; they are
 * disposed, and optional attributes written, only when that stream is disposed, so callers must
 * dispose it to finish the output.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class EncryptedStreamWriter : Component
{
	/// <summary>
	/// Only tested for null, together with secondaryOption, to choose the version value.
	/// </summary>
	private object primaryOption;

	private object secondaryOption;

	/// <summary>
	/// Passed to the octet writer's azhi when the encrypted-content stream is opened.
	/// </summary>
	private int blockSize;

	/// <summary>
	/// When set, nsr is used for the recipient set writer instead of cbl.
	/// </summary>
	private bool legacyFormat;

	public EncryptedStreamWriter()
	{
	}

	public EncryptedStreamWriter(RandomSource random)
		: base(random)
	{
	}

	public void SetBlockSize(int size)
	{
		blockSize = size;
	}

	public void SetLegacyFormat(bool legacy)
	{
		legacyFormat = legacy;
	}

	private Stream OpenWithBuilder(Stream output, string password, BitmapBuilder builder)
	{
		// Both callers load the builder before this call, and these bytes feed both the key
		// material and the handle.
		byte[] keyBytes = builder.ToBytes();
		KeyMaterial6 keyMaterial = KeyFactory.cobx(password, keyBytes);
		DocumentHandleBase handle = ebup(password, keyBytes);
		Binding binding = ebup(password, keyMaterial, handle, out ICipherParameters2 parameters);
		ItemList items = new ItemList(ebul.Count);
		foreach (IResultProducer producer in ebul)
		{
			try
			{
				// Each producer yields one recipient item; its document or compute errors are
				// wrapped in BaseException.
				items.acer((DocumentHandleBase)producer.Produce(keyMaterial, ebum));
			}
			catch (DocumentException3 documentError)
			{
				throw new BaseException(StringTable.cgza(1246069998), documentError);
			}
			catch (ComputeException computeError)
			{
				throw new BaseException(StringTable.cgza(1246069959), computeError);
			}
		}
		return CreateEncryptingStream(output, binding, parameters, items);
	}

	private Stream CreateEncryptingStream(Stream output, Binding binding, ICipherParameters2 parameters, ItemList items)
	{
		try
		{
			lpf outerWriter = new lpf(output);
			outerWriter.aofm((Asn1Object)ContentTypes.eykx);
			lpf contentWriter = new lpf(outerWriter.aofn(), 0, true);
			// The version depends only on whether either optional field is set.
			IntegerValue version = ((primaryOption != null) || (secondaryOption != null)) ? IntegerValue.dbxc : IntegerValue.dbxa;
			contentWriter.aofm((Asn1Object)version);
			Stream recipientStream = contentWriter.aofn();
			vmn recipientWriter;
			if (!legacyFormat)
			{
				recipientWriter = new cbl(recipientStream);
			}
			else
			{
				recipientWriter = new nsr(recipientStream);
			}
			// The set writer is disposed right after the items, before the encrypted-data header
			// is written to the same recipient stream.
			vmn setWriter = recipientWriter;
			try
			{
				foreach (DocumentHandleBase item in items)
				{
					setWriter.aofm(item);
				}
			}
			finally
			{
				if (setWriter != null)
				{
					((System.IDisposable)setWriter).Dispose();
				}
			}
			lpf dataWriter = new lpf(recipientStream);
			dataWriter.aofm((Asn1Object)ContentTypes.eykv);
			dataWriter.aofm((DocumentHandleBase)binding);
			elg octetWriter = new elg(dataWriter.aofn(), 0, false);
			Stream octetStream = octetWriter.azhi(blockSize);
			IBlockCodec codec = kam.chls(binding.eelh());
			// The codec is configured with true and the parameters wrapped with ebum before any
			// data reaches it.
			codec.Configure(true, (ICipherParameters2)new WrappedSource(parameters, ebum));
			BufferedStream cipherStream = new BufferedStream(octetStream, null, codec);
			// The open writers are handed over so their disposal waits until the returned stream
			// is disposed.
			return new EncryptingStream(this, cipherStream, outerWriter, contentWriter, dataWriter, octetWriter);
		}
		catch (CipherException2 cipherError)
		{
			throw new BaseException(StringTable.cgza(1246070097), cipherError);
		}
		catch (DocumentException3 documentError)
		{
			throw new BaseException(StringTable.cgza(1246070067), documentError);
		}
		catch (IOException ioError)
		{
			throw new BaseException(StringTable.cgza(1246070045), ioError);
		}
	}

	public Stream OpenEncrypted(Stream output, string password)
	{
		BitmapBuilder builder = mup.cxgy(password);
		// Uses the builder's own bit depth; OpenEncryptedWithLevel passes the caller's level
		// instead.
		builder.Load(new BitmapData2(ebum, builder.GetBitDepth()));
		return OpenWithBuilder(output, password, builder);
	}

	public Stream OpenEncryptedWithLevel(Stream output, string password, int level)
	{
		BitmapBuilder builder = mup.cxgy(password);
		builder.Load(new BitmapData2(ebum, level));
		return OpenWithBuilder(output, password, builder);
	}

	/// <summary>
	/// Sends written bytes to the cipher stream and, on dispose, closes the writers from innermost
	/// to outermost.
	/// </summary>
	private sealed class EncryptingStream : BinaryStreamBase
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly Component owner;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly BufferedStream cipherStream;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly lpf outerWriter;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly lpf contentWriter;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly lpf dataWriter;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly elg octetWriter;

		public EncryptingStream(Component owner, BufferedStream cipherStream, lpf outerWriter, lpf contentWriter, lpf dataWriter, elg octetWriter)
		{
			this.owner = owner;
			this.cipherStream = cipherStream;
			this.outerWriter = outerWriter;
			this.contentWriter = contentWriter;
			this.dataWriter = dataWriter;
			this.octetWriter = octetWriter;
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			cipherStream.Write(buffer, offset, count);
		}

		public override void WriteByte(byte value)
		{
			cipherStream.WriteByte(value);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The attributes must be written before contentWriter is disposed, since they go
				// into it as explicit tag 1 after the inner writers are closed.
				cipherStream.Dispose();
				octetWriter.Dispose();
				dataWriter.Dispose();
				if (owner.ebun != null)
				{
					AlgorithmParameters attributes = vg.ywm((IReadOnlyCollection<DocumentHandleBase>)owner.ebun.ahcn(new Dictionary<NodeKey, object>()));
					contentWriter.aofm((Asn1Object)new ExplicitTag(false, 1, (DocumentHandleBase)attributes));
				}
				contentWriter.Dispose();
				outerWriter.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
