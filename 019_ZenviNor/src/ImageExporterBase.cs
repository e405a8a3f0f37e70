/*
 * Base for image exporters. It keeps a stream store as the header and wraps that store, with a
 * name, in an ArchiveLoader that serves as the output stream; subclasses supply the sections, the
 * streams and the export.
 */
using System;
using System.Collections.Generic;

internal abstract class ImageExporterBase : IImageExporter2, IDisposable
{
	private IStreamStore header;

	private IStreamProvider outputStream;

	protected ImageExporterBase(IStreamStore store, string name)
	{
		if (store == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923387754));
		}
		SetHeader(store);
		SetOutputStream(new ArchiveLoader(name, store));
	}

	[System.Runtime.CompilerServices.SpecialName]
	public IStreamStore GetHeader()
	{
		return header;
	}

	private void SetHeader(IStreamStore value)
	{
		header = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public IEditableStream GetOptions()
	{
		// Options are read from the output stream's resources, so they change if SetOutputStream
		// replaces the stream.
		return GetOutputStream().GetResources();
	}

	protected IStreamProvider GetOutputStream()
	{
		return outputStream;
	}

	protected void SetOutputStream(IStreamProvider value)
	{
		outputStream = value;
	}

	/// <summary>
	/// Disposes whichever of the two objects implements IDisposable. Only the header reference is
	/// cleared, so GetOutputStream still returns the disposed stream.
	/// </summary>
	public void Dispose()
	{
		IDisposable disposable = GetHeader() as IDisposable;
		disposable?.Dispose();
		IDisposable disposable2 = GetOutputStream() as IDisposable;
		disposable2?.Dispose();
		SetHeader(null);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public abstract IDrawingSurface2[] GetSections();

	[System.Runtime.CompilerServices.SpecialName]
	public abstract bool IsCompressed();

	public abstract bool IsSupported();

	public abstract bool HasResource(string name);

	public abstract Dictionary<string, System.IO.Stream> GetStreams();

	public abstract void Export(ZenviNor.ImageOptions.ImageOptionsBase options);
}
