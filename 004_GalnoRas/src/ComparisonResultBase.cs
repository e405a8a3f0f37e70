/*
 * Abstract base implementing IComparisonResult. It saves two documents into a stream with save
 * options, exposes a result stream, and lists or updates changes through option objects.
 */
using System.IO;
using GalnoRas.Comparison;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;
using Newtonsoft.Json;

internal abstract class ComparisonResultBase : IComparisonResult
{
	public abstract void SaveDocument(Stream stream, Document document, Document document2, SaveOptions saveOptions);

	public abstract Stream GetStream();

	public abstract ChangeInfo[] GetChanges(GetChangeOptions getChangeOptions);

	public abstract void UpdateChanges(SaveOptions saveOptions, ApplyChangeOptions applyChangeOptions);
}
