using System;
using ZenbeMex;

/// <summary>
/// Used to speed up long loops in import, export and conversion: diagram building, 
/// importing sections, importing headers, copying document.
/// </summary>
internal sealed class DocumentUpdateScope3 : IDisposable
{
	/// <summary>
	/// Begins a bulk update that Dispose ends; use in a using block so every Begin gets its End
	/// even when the work throws.
	/// </summary>
	internal DocumentUpdateScope3(DocumentBase document)
	{
		this.document = document;
		this.document.BeginBulkUpdate();
	}        

    public void Close()
    {
        Dispose();
    }

    /// <summary>
    /// Calling this twice ends the bulk update twice, as nothing guards against a repeated call.
    /// </summary>
    public void Dispose()
    {
        document.EndBulkUpdate();
    }

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly DocumentBase document;
}
