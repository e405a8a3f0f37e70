/*
 * Loads ARGB32 pixels of a JPEG 2000 image region by region and offers no raw data loading. Either
 * constructor hands a chunk state to SetChunkState, which passes it with this loader to the host's
 * rjh. LoadPartialArgb32Pixels puts the context, both readers, the load options, the rectangle and
 * the pixel loader into a PartialPixelLoadScope, then hands the scope, the rectangle and the
 * options to PixelPipeline.gry.
 */
using System;

using Aspose.PSD;
using Aspose.PSD.ImageLoadOptions;

internal sealed class Jpeg2000ImageLoader : DisposableObject, IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
{
	private readonly Jpeg2000Reader reader;
	private readonly CodestreamReader codestreamReader;
	private Jpeg2000LoadOptions loadOptions;
	private ChunkState chunkState;
	private Jpeg2000Image context;
	/// <summary>
	/// Built from an image: the context is set and the image's coding style becomes the chunk
	/// state, while both readonly reader fields stay null and later reach the scope as null.
	/// </summary>
	public Jpeg2000ImageLoader(Jpeg2000Image image)
	{
        this.SetContext(image);
		this.SetChunkState(image.GetCodingStyle());
	}

	/// <summary>
	/// Built from readers: the context stays null until SetContext is called.
	/// </summary>
	public Jpeg2000ImageLoader(ChunkState state, CodestreamReader codestreamReader, Jpeg2000Reader reader)
	{
		this.codestreamReader = codestreamReader;
		this.reader = reader;
		this.SetChunkState(state);
	}

	private void SetChunkState(ChunkState state)
	{
		// The array holds this loader first and the state second.
		object[] args = new object[2];
		args[0] = this;
		args[1] = state;
		EmbeddedResourceHost.GetHostInstance().rjh(EmbeddedResourceHost.GetResourceStream(), "", args);
	}

	public Jpeg2000Image GetContext()
	{
		return context;
	}

	public void SetContext(Jpeg2000Image value)
	{
		context = value;
	}

	/// <summary>
	/// Always false, in line with RawDataSettings and LoadRawData, which both throw
	/// NotImplementedException.
	/// </summary>
	public bool IsRawDataAvailable
	{
		get
		{
			return false;
		}
	}

	public RawDataSettings RawDataSettings
	{
		get
		{
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// Gets JPEG 2000 specific <see cref="T:Jpeg2000LoadOptions" />.
	/// </summary>
	public Jpeg2000LoadOptions GetLoadOptions()
	{
		return this.loadOptions;
	}

	/// <summary>
	/// Sets JPEG 2000 specific <see cref="T:Jpeg2000LoadOptions" />.
	/// </summary>
	public void SetLoadOptions(Jpeg2000LoadOptions value)
	{
		this.loadOptions = value;
	}

	public void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader pixelLoader)
	{
		// The load options are null unless SetLoadOptions ran first; the scope is disposed as soon
		// as gry returns or throws.
		using (var scope = new PartialPixelLoadScope(this.GetContext(), this.codestreamReader, this.reader, this.loadOptions, rectangle, pixelLoader))
		{
			PixelPipeline.gry(rectangle, scope, this.loadOptions);
		}
	}

	public void LoadRawData(Rectangle rectangle, RawDataSettings settings, IPartialRawDataLoader rawDataLoader)
	{
		throw new NotImplementedException();
	}

    /// <summary>
    /// Only stores the values it is given; its Dispose does nothing.
    /// </summary>
    private sealed class PartialPixelLoadScope : IRegionSetter, IDisposable
	{
		private readonly Jpeg2000Reader reader;
		private readonly Jpeg2000Image image;
		private readonly IPartialArgb32PixelLoader pixelLoader;
		private readonly Rectangle bounds;
		private CodestreamReader codestreamReader;
		private Jpeg2000LoadOptions loadOptions;
		public PartialPixelLoadScope(Jpeg2000Image image, CodestreamReader codestreamReader, Jpeg2000Reader reader, Jpeg2000LoadOptions loadOptions, Rectangle bounds, IPartialArgb32PixelLoader pixelLoader)
		{
			this.image = image;
			this.codestreamReader = codestreamReader;
			this.reader = reader;
			this.bounds = bounds;
			this.pixelLoader = pixelLoader;
			this.loadOptions = loadOptions;
		}

		public void Dispose()
		{
		}
	}
}
