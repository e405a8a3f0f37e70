/*
 * Wraps another resource stream factory, passing creation and URL calls straight through, while
 * each release first reports the stream's length to the callback given at construction.
 */
using System;
using System.IO;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Results;

internal sealed class TrackedResourceStreamFactory : LongCallbackInvoker, IResourceStreamFactory
{
	public TrackedResourceStreamFactory(IResourceStreamFactory streamFactory, Action<long> providedMemory) : base(providedMemory)
	{
		this.streamFactory = streamFactory;
	}

	public Stream CreateResourceStream(int pageNumber, Resource resource)
	{
		return this.streamFactory.CreateResourceStream(pageNumber, resource);
	}

	public string CreateResourceUrl(int pageNumber, Resource resource)
	{
		return this.streamFactory.CreateResourceUrl(pageNumber, resource);
	}

	public void ReleaseResourceStream(int pageNumber, Resource resource, Stream stream)
	{
		// Length is read before the inner release, while the stream is still open; a null stream
		// throws here before the inner factory sees it.
		this.Invoke(stream.Length);
		this.streamFactory.ReleaseResourceStream(pageNumber, resource, stream);
	}

	private readonly IResourceStreamFactory streamFactory;
}
