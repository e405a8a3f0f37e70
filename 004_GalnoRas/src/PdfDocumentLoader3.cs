/*
 * Opens a PDF from the operation's input stream, using the load-options password when one is set.
 * It records the permissions and page count on the operation and returns the document as a
 * PdfPageSource. LogLoadStart runs first, and LogLoadResult always runs last with any exception.
 * ReleaseArchive disposes what the operation holds.
 */
using System;
using System.IO;

using SD = System.Diagnostics;

internal sealed class PdfDocumentLoader3 : TypeCache<PdfDocumentLoader3>, IDocumentLoader2 {
	[SD.DebuggerBrowsable(SD.DebuggerBrowsableState.Never)]
	private int revision;
	
	/// <summary>
	/// Gets the revision.
	/// </summary>
	public int GetRevision() {
		return revision;
	}
	
	/// <summary>
	/// Sets the revision.
	/// </summary>
	/// <param name="value">The value to set.</param>
	public void SetRevision(int value) {
		revision = value;
	}
	
	public LoadResult Extract(SignatureOperation operation)
	{
		System.IO.Stream stream = operation.GetProcessInput().bvbx();
		return Extract(stream, operation);
	}

	public LoadResult Extract(System.IO.Stream stream, SignatureOperation operation)
	{
		return Extract(stream, operation, false);
	}

	public LoadResult Extract(System.IO.Stream stream, SignatureOperation operation, object obj)
	{
		DraneZo.Document pdf = null;
		System.Exception __ai_interceptException = null;
		try {
			operation.LogLoadStart();
			// This puts a stream whose position was already advanced back at the start before
			// parsing.
			StreamHelper.RewindIfSeekable(stream);
			string password = operation.GetLoadOptions().Password;
			// A null or empty password opens the document without one.
			if (string.IsNullOrEmpty(password)) {
				pdf = new DraneZo.Document(stream);
			} else {
				pdf = new DraneZo.Document(stream, password);
			}

			int permissions = pdf.Permissions;
			// The PDF permission flags are converted by PdfEncryptor.FromPdfFlags and stored on
			// the load options.
			operation.GetLoadOptions().cpzr(new GalnoRas.Signature.Options.Permissions?(PdfEncryptor.FromPdfFlags(permissions)));
			operation.SetPageCount(pdf.Pages.Count);
			operation.__n026eefe141257e486d1dc549(stream);
			operation.LogResult(pdf);
		} catch (System.Exception ex) {
			// The exception is captured and rethrown unchanged so that the finally block can
			// report it.
			__ai_interceptException = ex;
			throw;
		} finally {
			// This runs on both success and failure. If the constructor threw, pdf is still null,
			// so the null-conditional page count passes null.
			operation.LogLoadResult(__ai_interceptException, pdf, pdf?.Pages?.Count);
		}
		return new PdfPageSource(pdf);
	}

	public void ReleaseArchive(SignatureOperation operation)
	{
		ISignatureHandler2 handler = operation as ISignatureHandler2;
		if (handler != null) {
			// The content editor is disposed only when a PDF document is present. The operation's
			// document is cleared in every case.
			if (handler.PdfDocument() != null) {
				handler.PdfDocument().Dispose();
				handler.PdfDocument(null);

				if (handler.GetContentEditor() != null) {
					handler.GetContentEditor().Dispose();
					handler.SetContentEditor(null);
				}
			}
		}

		operation.SetDocument(null);
	}
}
