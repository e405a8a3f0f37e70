/*
 * Disposable comparison session with a name and a change type. It reports progress and state,
 * lists document renderers, gives its file type, and compares itself with another session to
 * produce a comparison result.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Comparison;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;
using Newtonsoft.Json;

internal interface ICompareSession : IChangeTypeHolder2, IDisposable
{
	double Progress();

	object State();

	List<IDocumentRenderer> Changes();

	IComparisonResult Compare(ICompareSession other, SaveOptions saveOptions, CompareOptions compareOptions);

	FileType FileType2();
}
