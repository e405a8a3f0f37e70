using System;
using GalnoRas.Viewer.Results;

/// <summary>
/// FileInfo resolves to the GalnoRas.Viewer.Results type, and each opened stream comes from the
/// factory.
/// </summary>
internal interface IFileInfoLoader
{
	FileInfo LoadInfo(Func<System.IO.Stream> openStream, Action<IDisposable> release);
}
