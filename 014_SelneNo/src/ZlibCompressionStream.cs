/*
 * Writes zlib-framed data to an output stream: two fixed header bytes in the constructor, each
 * Process chunk through either DeflateStream or CompressionStream4, and a big-endian Adler-32
 * trailer in Finish. The running checksum is kept as two 16-bit halves and updated after every
 * chunk, so Finish must come after the last Process call. SaveState and RestoreState capture the
 * output's own state when it is IStateful, a checkpoint of the active compressor, and both halves.
 */
using System.IO;
using System.IO.Compression;
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class ZlibCompressionStream : DisposableObject, IPartialRawDataLoader, IStateful
{
	private readonly DeflateStream deflateStream;

	private readonly CompressionStream4 compressionStream;

	private bool useCompressionStream;

	private readonly Stream output;

	private ushort adlerHigh;

	/// <summary>
	/// Adler-32 starts with the low sum at 1 and the high sum at 0, which gives a seed of 1.
	/// </summary>
	private ushort adlerLow = 1;

	public ZlibCompressionStream(Stream stream, PngCompressionLevel compressionLevel)
	{
		stream.WriteByte(120);
		stream.WriteByte(156);
		if (compressionLevel == PngCompressionLevel.DeflateRecomended)
		{
			// leaveOpen true keeps output open when the DeflateStream is disposed, so Finish can
			// still append the trailer.
			deflateStream = new DeflateStream(stream, CompressionMode.Compress, true);
		}
		else
		{
			// Any other level is cast by its number to CompressionStrength.
			int level = (int)compressionLevel;
			useCompressionStream = true;
			compressionStream = new CompressionStream4(stream, CompressionDirection.Compress, (CompressionStrength)level, true);
		}
		output = stream;
	}

	public void Finish()
	{
		if (useCompressionStream)
		{
			compressionStream.Flush();
			compressionStream.Dispose();
		}
		else
		{
			deflateStream.Flush();
			deflateStream.Dispose();
		}
		// The high half is written first, matching zlib's big-endian Adler-32 trailer.
		output.WriteByte((byte)(adlerHigh >> 8));
		output.WriteByte((byte)adlerHigh);
		output.WriteByte((byte)(adlerLow >> 8));
		output.WriteByte((byte)adlerLow);
		output.Flush();
	}

	public void Process(Rectangle rectangle, byte[] data, Point start, Point end)
	{
		if (useCompressionStream)
		{
			// The whole array is compressed; the rectangle and points are not used.
			compressionStream.Write(data, 0, data.Length);
		}
		else
		{
			deflateStream.Write(data, 0, data.Length);
		}
		// Example: the first call passes the seed (0 << 16) | 1 = 1, and the result is split back
		// into the two halves.
		uint checksum = Adler32.dauc((uint)(adlerHigh << 16 | adlerLow), data, 0, data.Length);
		adlerLow = (ushort)checksum;
		adlerHigh = (ushort)(checksum >> 16);
	}

	public void Process(Rectangle rectangle, byte[] data, Point start, Point end, LoadOptions loadOptions)
	{
		throw new System.NotSupportedException();
	}

	public object SaveState()
	{
		IStateful statefulOutput = output as IStateful;
		object outputState = statefulOutput?.SaveState();
		ZlibState state = new ZlibState();
		state.SetState(outputState);
		state.SetCheckpoint(TypeAttachment.Resolve(useCompressionStream ? (object)compressionStream : deflateStream));
		state.AdlerHigh = adlerHigh;
		state.AdlerLow = adlerLow;
		return state;
	}

	public void RestoreState(object savedState)
	{
		ZlibState state = savedState as ZlibState;
		if (state == null)
		{
			return;
		}
		IStateful statefulOutput = output as IStateful;
		statefulOutput?.RestoreState(state.GetState());
		adlerHigh = state.AdlerHigh;
		adlerLow = state.AdlerLow;
		if (useCompressionStream)
		{
			state.GetCheckpoint().Attach(compressionStream);
		}
		else
		{
			state.GetCheckpoint().Attach(deflateStream);
		}
	}

	protected override void ReleaseManagedResources()
	{
		if (useCompressionStream)
		{
			compressionStream?.Dispose();
		}
		else
		{
			deflateStream?.Dispose();
		}
		// This object owns output, so disposing it also disposes the output stream.
		output.Flush();
		output.Dispose();
	}

	private sealed class ZlibState
	{
		private object state;

		private TypeAttachment checkpoint;

		public ushort AdlerHigh;

		public ushort AdlerLow;

		public object GetState()
		{
			return state;
		}

		public void SetState(object value)
		{
			state = value;
		}

		public TypeAttachment GetCheckpoint()
		{
			return checkpoint;
		}

		public void SetCheckpoint(TypeAttachment value)
		{
			checkpoint = value;
		}
	}
}
