/*
 * Passes page stream calls on to an inner factory and reports the length in bytes of each released
 * stream to the cost callback.
 */
using GalnoRas.Viewer.Interfaces;
using System;
using System.IO;

internal sealed class TrackingPageStreamFactory : LongCallbackInvoker, IPageStreamFactory
{
	private readonly IPageStreamFactory factory;

	public TrackingPageStreamFactory(IPageStreamFactory factory, Action<long> calculateConversionCost)
		: base(calculateConversionCost)
	{
		this.factory = factory;
	}

	public Stream CreatePageStream(int pageNumber)
	{
		return factory.CreatePageStream(pageNumber);
	}

	public void ReleasePageStream(int pageNumber, Stream pageStream)
	{
		// The length is read before the inner factory receives the stream, so nothing the factory
		// does with the stream can change the reported size.
		Invoke(pageStream.Length);

		factory.ReleasePageStream(pageNumber, pageStream);
	}
}
