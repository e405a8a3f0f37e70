/*
 * Converts a convertible document in two ways, as a whole or page by page. Each overload obtains
 * output streams from getStreamFunc for its save context type, reports results through onComplete,
 * and takes a cancellation token.
 */
using System;
using System.IO;
using System.Threading;
using GalnoRas.Conversion;

internal interface IDocumentConverter
{
	void Convert(IConvertibleDocument context, Func<SaveContext, Stream> getStreamFunc, Action<ConvertedContext> onComplete, CancellationToken cancellationToken);

	void Convert(IConvertibleDocument context, Func<SavePageContext, Stream> getStreamFunc, Action<ConvertedPageContext> onComplete, CancellationToken cancellationToken);
}
