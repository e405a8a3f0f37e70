/*
 * Reads an X.509 certificate from a stream, using the password in the operation's load options,
 * and returns it wrapped as the load result. The two shorter Extract overloads lead to the
 * three-argument one, and the default keeps the stream unattached. ReleaseArchive clears the
 * operation's certificate and document.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;

internal sealed class CertificateLoader : TypeCache<CertificateLoader>, IDocumentLoader2
{
	public LoadResult Extract(SignatureOperation operation)
	{
		return Extract(operation.GetProcessInput().GetStream(), operation);
	}

	public LoadResult Extract(Stream stream, SignatureOperation operation)
	{
		return Extract(stream, operation, false);
	}

	public LoadResult Extract(Stream stream, SignatureOperation operation, object keepStream)
	{
		X509Certificate2 x509Certificate = null;
		Exception error = null;
		LoadResult result;
		try
		{
			operation.LogLoadStart();
			// Rewinds the stream so that reading starts at its beginning even if it was read
			// before.
			StreamHelper.RewindIfSeekable(stream);
			operation.GetLoadOptions().SetFlag(true);
			x509Certificate = CertificateReader.Read(stream, operation.GetLoadOptions().Password);
			operation.SetPageCount(1);
			// keepStream is typed as object and cast to bool, so any argument that is not a boxed
			// bool throws InvalidCastException here.
			if ((bool)keepStream)
			{
				operation.AttachStream(stream);
			}
			operation.LogResult(x509Certificate);
			result = new CertificateWrapper(x509Certificate);
		}
		catch (Exception ex)
		{
			error = ex;
			throw;
		}
		finally
		{
			// Runs on success and on failure. After an exception the certificate is still null and
			// the error is set.
			operation.LogLoadResult(error, x509Certificate, null);
		}
		return result;
	}

	public void ReleaseArchive(SignatureOperation operation)
	{
		ICertificateHolder holder = operation as ICertificateHolder;
		if (holder != null && holder.SigningCertificate() != null)
		{
			holder.Certificate((X509Certificate2)null);
		}
		operation.SetDocument((LoadResult)null);
	}
}
