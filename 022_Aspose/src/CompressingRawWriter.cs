using System;
using System.IO;

using Aspose.PSD;

/// <summary>
/// Raw data loader that writes the received pixel data into a compressing stream.
/// </summary>
internal sealed partial class CompressingRawWriter : IPartialRawDataLoader, IValueHolder
{
	private readonly CompressedStream semImpl;
	private readonly Stream baseOutputStream;

	/// <summary>
	/// Creates an instance that compresses into the specified stream with the specified level.
	/// </summary>
	public CompressingRawWriter(Stream baseOutputStream, int size)
	{
		// The size argument is cast straight to a deflate level, and the compressor is told to
		// leave the base stream open so that CloseStreams can flush and dispose it itself.
		this.semImpl = new CompressedStream(baseOutputStream, CompressionMode2.Compress, (DeflateLevel)size, true);
		this.baseOutputStream = baseOutputStream;
	}

	/// <summary>
	/// Closes this instance and this instance base stream (stream, that has been passed to the constructor).
	/// </summary>
	public void CloseStreams()
	{
		// The compressor is disposed first so its remaining compressed bytes reach the base stream
		// before that stream is flushed and disposed.
		this.semImpl.Dispose();
		this.baseOutputStream.Flush();
		this.baseOutputStream.Dispose();
	}

	public void Process(Rectangle rect, byte[] data, Point offset, Point imagePoint)
	{
		// The whole buffer is compressed in arrival order; the rectangle and points are ignored,
		// so callers must deliver rows in output order.
		this.semImpl.Write(data, 0, data.Length);
	}

	public void Process(Rectangle rect, byte[] data, Point offset, Point imagePoint, LoadOptions loadOptions)
	{
		throw new NotSupportedException();
	}

	public object GetValue()
	{
		var data = new CompressingRawWriter.SavedState();

		// The base stream state goes in first and the compressor state second; SetValue reads them
		// back in that same order.
		data.AddObjectData(this.baseOutputStream is IValueHolder
			? ((IValueHolder)this.baseOutputStream).GetValue()
			: null);

		// The compressor state is kept as a type mapping so it can later be applied to an existing
		// compressor.
		data.AddObjectData(TypeMapping2.FromObject(this.semImpl));

		return data;
	}

	public void SetValue(object data)
	{
		var objectData = data as CompressingRawWriter.SavedState;
		// Anything other than a saved state from GetValue is ignored and leaves the writer
		// unchanged.
		if (objectData == null)
		{
			return;
		}

		if (this.baseOutputStream is IValueHolder)
		{
			((IValueHolder)this.baseOutputStream).SetValue(objectData.GetObjectData());
		}

		objectData.NextField().ApplyTo(this.semImpl);
	}

	private sealed partial class SavedState
	{
		#region Fields 

		private object objData;
		private TypeMapping2 dataMapping;

		#endregion

		#region Constructors 

		public SavedState() 
		{ 
		}

		#endregion
	}
}
