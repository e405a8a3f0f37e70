/*
 * Base for PNG chunk readers: Load reads the length, checks bounds and trailing bytes per recovery
 * mode, and calls LoadCore for the body.
 */
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.ImageLoadOptions;

internal abstract class PngChunk : ImageLoaderBase2
{
	public abstract ChunkName ChunkType();

	protected PngChunk()
	{
	}

	public bool IsCritical()
	{
		return this.ChunkType() == ChunkName.IHDR || this.ChunkType() == ChunkName.IDAT || this.ChunkType() == ChunkName.PLTE || this.ChunkType() == ChunkName.IEND;
	}

	public override int GetSignatureLength()
	{
		return (int)this.ChunkType();
	}

	public override ChecksummedBlock Load(BigEndianStream stream, LoadOptions options)
	{
		// Strict is false without options, true under NoRecover, and otherwise follows
		// PngLoadOptions.StrictMode.
		bool strict = false;
		if (options != null)
		{
			bool isStrict;
			if (options.DataRecoveryMode != DataRecoveryMode.NoRecover)
			{
				PngLoadOptions pngLoadOptions;
				isStrict = ((pngLoadOptions = (options as PngLoadOptions)) != null && pngLoadOptions.StrictMode);
			}
			else
			{
				isStrict = true;
			}
			strict = isStrict;
		}
		int length = stream.ReadInt32();
		stream.Seek(4L, SeekOrigin.Current);
		long end = stream.Position + (long)length;
		// A body reaching the stream end throws only for critical chunks in strict mode; otherwise
		// LoadCore failure yields an empty SignatureHeader, and the seek still skips the trailing
		// four bytes.
		if (end >= stream.Length)
		{
			if (this.IsCritical() && strict)
			{
				ImageLoaderBase2.ThrowLoadError();
			}
			ChecksummedBlock result;
			try
			{
				result = this.LoadCore(stream, length);
			}
			catch
			{
				result = new SignatureHeader();
			}
			finally
			{
				stream.Seek(end + 4L, SeekOrigin.Begin);
			}
			return result;
		}
		ChecksummedBlock block = this.LoadCore(stream, length);
		end = stream.Seek(end, SeekOrigin.Begin);
		if (end + 4L > stream.Length)
		{
			if (strict)
			{
				ImageLoaderBase2.ThrowLoadError();
			}
			return block;
		}
		// Strict mode checks the trailing bytes: a mismatch throws for critical chunks and returns
		// null for others; lenient mode skips them.
		if (strict)
		{
			if (!ImageLoaderBase2.CheckSignatureAt(stream, length))
			{
				if (this.IsCritical())
				{
					throw new ImageLoadException(string.Format(StringTable.GetString(1522717554), this.ChunkType()));
				}
				return null;
			}
		}
		else
		{
			stream.Seek(4L, SeekOrigin.Current);
		}
		return block;
	}
}
