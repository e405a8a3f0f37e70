/*
 * Opens a TIFF, DICOM or WebP image from a stream as a signature host, choosing the type by the
 * format in the load options. It records the host's page count on both this loader and the
 * operation and returns the host wrapped in a NodeListAdapter. Any other format leaves the host
 * null and the count zero. ReleaseArchive closes the host that the operation exposes through
 * IDocumentProperties2.
 */
using System;
using System.IO;

internal sealed class ImageLoader11 : TypeCache<ImageLoader11>, IDocumentLoader2
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int pageCount;

	public int GetPageCount()
	{
		return pageCount;
	}

	public void SetPageCount(int value)
	{
		pageCount = value;
	}

	public LoadResult Extract(SignatureOperation operation)
	{
		// The stream comes from the operation's process input and is passed on to the operation
		// rather than closed here.
		return Extract(operation.GetProcessInput().OpenStream(), operation);
	}

	public LoadResult Extract(Stream stream, SignatureOperation operation)
	{
		// Passes false as the options argument, which the three-argument overload does not read.
		return Extract(stream, operation, false);
	}

	public LoadResult Extract(Stream stream, SignatureOperation operation, object options)
	{
		ISignatureHost host = null;
		Exception ex = null;
		int count = 0;
		try
		{
			operation.LogLoadStart();
			// Rewinds a seekable stream so the format readers start at the first byte.
			StreamHelper.RewindIfSeekable(stream);
			_ = operation.GetLoadOptions().Password;
			DocumentFormat2 fileType = operation.GetLoadOptions().GetFormat();
			if (fileType == DocumentFormat2.Tiff)
			{
				host = new TiffPageImage(stream);
			}
			else if (fileType == DocumentFormat2.Dcm)
			{
				host = new DicomImageDocument(stream);
			}
			else if (fileType == DocumentFormat2.Webp)
			{
				host = new WebPFrameSequence(stream);
			}
			if (host != null)
			{
				count = host.Count();
			}
			SetPageCount(count);
			operation.SetPageCount(GetPageCount());
			operation.SetSourceStream(stream);
			if (host != null)
			{
				object signature = host.Signature();
				operation.LogResult(signature);
			}
		}
		catch (Exception caught)
		{
			ex = caught;
			// The bare throw keeps the original stack trace, and the finally block below logs the
			// failure with the exception captured here.
			throw;
		}
		finally
		{
			// Runs on success and on failure; ex is null on success, and host and count hold
			// whatever was set before any failure.
			operation.LogLoadResult(ex, host, count);
		}
		return new NodeListAdapter(host);
	}

	public void ReleaseArchive(SignatureOperation operation)
	{
		IDocumentProperties2 properties = operation as IDocumentProperties2;
		ISignatureHost host = properties?.GetSettings3();
		host?.Close();
	}
}
