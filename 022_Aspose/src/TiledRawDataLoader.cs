internal sealed partial class TiledRawDataLoader : Aspose.PSD.DisposableObject, Aspose.PSD.IPartialRawDataLoader
{
	private readonly BigEndianStreamContainer stream;
	private readonly JpegLsEncoderOptions options;
	private readonly Aspose.PSD.Rectangle bounds;
	private readonly BlockKind blockKind;
	/// <summary>
	/// Collects tiles between Process calls, and its backing list is encoded once the bottom-right
	/// tile arrives.
	/// </summary>
	private TiledBuffer<byte> tileBuffer;

	public TiledRawDataLoader(BigEndianStreamContainer output, JpegLsEncoderOptions encoderOptions, Aspose.PSD.Rectangle imageBounds, BlockKind kind)
	{
		stream = output;
		options = encoderOptions;
		bounds = imageBounds;
		blockKind = kind;
	}

	/// <summary>
	/// Queues a frame built from the encoder options. It then queues one entry per channel for
	/// afaq() channels when the interleave mode is None, or a single entry for all channels
	/// otherwise, and ExecuteAll runs them in that order. In the None case, channels and offsets
	/// need at least afaq() entries each.
	/// </summary>
	public static void WriteChannels(System.Collections.Generic.IList<byte>[] channels, int[] channelOffsets, BigEndianStreamContainer output, JpegLsEncoderOptions encoderOptions)
	{
		ActionQueue queue = new ActionQueue(output);
		queue.Enqueue((JpegLsScanEncoderBase)JpegSegment.CreateFrame(encoderOptions.afam(), encoderOptions.afan(), encoderOptions.afao(), encoderOptions.afaq(), encoderOptions.atuk(), encoderOptions.atuo()));
		if (encoderOptions.atuh() == Aspose.PSD.FileFormats.Jpeg.JpegLsInterleaveMode.None)
		{
			for (int channel = 0; channel < encoderOptions.afaq(); channel++)
			{
				queue.EnqueueChannel(channel, channels[channel], channelOffsets[channel], encoderOptions);
			}
		}
		else
		{
			queue.EnqueueChannels(channels, channelOffsets, encoderOptions);
		}
		queue.ExecuteAll();
	}

	public void Process(Aspose.PSD.Rectangle rectangle, byte[] data, Aspose.PSD.Point start, Aspose.PSD.Point end, Aspose.PSD.LoadOptions loadOptions)
	{
		throw new System.NotSupportedException();
	}

	public void Process(Aspose.PSD.Rectangle rectangle, byte[] data, Aspose.PSD.Point start, Aspose.PSD.Point end)
	{
		// A rectangle that covers the whole image is encoded straight from data, without
		// buffering.
		if (rectangle == bounds)
		{
			this.EncodeBuffer((System.Collections.Generic.IList<byte>)data);
			return;
		}
		this.BufferTile(data, rectangle);
		// The tile whose right and bottom edges match the image's edges triggers encoding: with
		// bounds 0,0,100,100, a 50x50 tile at 50,50 does.
		bool isLastTile = rectangle.Right == bounds.Right && rectangle.Bottom == bounds.Bottom;
		if (isLastTile)
		{
			this.EncodeBuffer(tileBuffer.GetBackingList());
		}
	}

	protected override void ReleaseManagedResources()
	{
		if (tileBuffer != null)
		{
			tileBuffer.Dispose();
			// Nulling the field makes a second release skip Dispose.
			tileBuffer = null;
		}
		base.ReleaseManagedResources();
	}

	private void EncodeBuffer(System.Collections.Generic.IList<byte> data)
	{
		int index;
		TiledBuffer<byte>[] buffers;
		RecordSubtype splitter = new RecordSubtype();
		splitter.Options(blockKind);
		System.Collections.Generic.IList<byte>[] channels;
		buffers = splitter.aats(data, 0, options, bounds);
		channels = new System.Collections.Generic.IList<byte>[buffers.Length];
		for (index = 0; index < buffers.Length; index++)
		{
			channels[index] = buffers[index];
		}
		// Every offset stays 0, the int array default, for each of the options.afaq() channels.
		int[] channelOffsets = new int[options.afaq()];
		WriteChannels(channels, channelOffsets, stream, options);
		// The splitter's buffers are disposed only after WriteChannels has written them.
		foreach (System.IDisposable buffer in buffers)
		{
			buffer.Dispose();
		}
	}
}
