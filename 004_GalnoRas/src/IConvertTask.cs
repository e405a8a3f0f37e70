/*
 * Starts asynchronous conversion in two forms: whole-document, creating output streams from a
 * SaveContext, or per-page, creating them from a SavePageContext. Each form reports results
 * through a callback and takes options and a cancellation token.
 */
using System;
using System.IO;
using System.Threading;
using GalnoRas.Conversion;
using GalnoRas.Conversion.Options.Convert;

internal interface IConvertTask
{
	void ConvertAsync(Func<SaveContext, Stream> createStream, Action<ConvertedContext> onConverted, QuavaLioptions options, CancellationToken cancellationToken);

	void ConvertAsync(Func<SavePageContext, Stream> createStream, Action<ConvertedPageContext> onConverted, QuavaLioptions options, CancellationToken cancellationToken);
}
