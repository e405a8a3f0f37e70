using System;
using System.Net;

/// <summary>
/// Adds a nonce to outgoing requests and verifies the signature of responses.
/// </summary>
internal sealed class RequestSignatureHandler : IWebFetcher
{
	/// <summary>
	/// Only the latest nonce is kept, so a response is checked against the most recently prepared
	/// request.
	/// </summary>
	private string nonce;

	private Guid nonceId;

	private DateTime nonceDate;

	/// <summary>
	/// Returns the given text unchanged.
	/// </summary>
	/// <param name="context">The text.</param>
	/// <returns>The same text.</returns>
	public string FetchText(string context)
	{
		return context;
	}

	/// <summary>
	/// Generation of nonce/date token, add to request header.
	/// </summary>
	/// <param name="request">Http web request</param>
	/// <param name="requestStream">Http web request body stream</param>
	public void PrepareRequest(WebRequest request, System.IO.Stream requestStream)
	{
		// A fresh nonce is made for every request, in the form "<round-trip date>,<guid>".
		nonce = CreateNonce();
		request.Headers.Add("Aspose.Cloud.Nonce", nonce);
	}

	/// <summary>
	/// Validate response
	/// </summary>
	/// <param name="response">Http web response</param>
	/// <param name="responseStream">Http web response body stream</param>
	public void CopyResponse(HttpWebResponse response, System.IO.Stream responseStream)
	{
		// The body must be a MemoryStream; any other stream makes this cast throw.
		ValidateResponse(response, ((System.IO.MemoryStream)responseStream).ToArray());
	}

	/// <summary>
	/// Generates a nonce/date for the current time
	/// </summary>
	private string CreateNonce()
	{
		nonceId = Guid.NewGuid();
		nonceDate = DateTime.Now;
		return nonceDate.ToString("o") + "," + nonceId;
	}

	private void ValidateResponse(HttpWebResponse response, byte[] body)
	{
		string responseHeader = response.GetResponseHeader("Aspose.Cloud.Nonce");
		// The echoed header must match the sent nonce exactly before it is parsed.
		if (string.IsNullOrEmpty(responseHeader) || !responseHeader.Equals(nonce, StringComparison.Ordinal))
		{
			// Every failed check raises the same 401 error.
			throw new SignatureException(401, "AuthenticationError");
		}
		bool flag = TryParseNonce(responseHeader, out var parsedDate, out var parsedGuid);
		// The dates are compared as "o" strings, the same form the nonce was built from.
		if (!flag || parsedDate.ToString("o") != nonceDate.ToString("o") || parsedGuid != nonceId)
		{
			throw new SignatureException(401, "AuthenticationError");
		}
		if (body == null)
		{
			throw new SignatureException(401, "AuthenticationError");
		}
		byte[] array = GetNonceBytes();
		// The signed payload is the body, then the UTF-8 date, then the guid, with no comma
		// between.
		byte[] array2 = Combine(body, array);
		string responseHeader2 = response.GetResponseHeader("Aspose.Cloud.Response.Signature");
		if (string.IsNullOrEmpty(responseHeader2) || !SignatureVerifier.VerifySignature(responseHeader2, array2))
		{
			throw new SignatureException(401, "AuthenticationError");
		}
	}

	/// <summary>
	/// Parses date and guid from nonce.
	/// </summary>
	/// <param name="source">Nonce value</param>
	/// <param name="date">Date value</param>
	/// <param name="guid">Guid value</param>
	/// <returns>Success</returns>
	private bool TryParseNonce(string source, out DateTime date, out Guid guid)
	{
		date = default(DateTime);
		guid = default(Guid);
		if (string.IsNullOrEmpty(source))
		{
			return false;
		}
		string[] array = source.Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
		foreach (string text in array)
		{
			// Among the comma-separated parts, the first that parses as a round-trip date sets the
			// date; of the others, the first valid Guid sets the guid.
			if (date == default(DateTime) && DateTime.TryParseExact(text, new string[1] { "o" }, System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out date))
			{
				continue;
			}
			if (!(guid == default(Guid)))
			{
				continue;
			}
			// Parts that are not a valid Guid are ignored.
			try
			{
				guid = new Guid(text);
			}
			catch
			{
			}
		}
		if (date == default(DateTime))
		{
			return false;
		}
		// Succeeds only when both a date and a non-empty guid were found.
		return guid != default(Guid);
	}

	/// <summary>
	/// Combines two byte arrays
	/// </summary>
	/// <param name="source">Source array</param>
	/// <param name="target">Target array</param>
	/// <returns>Combined array</returns>
	private byte[] Combine(byte[] source, byte[] target)
	{
		int num = source.Length;
		// Array.Resize copies into a new array when the length grows, so the caller's array stays
		// unchanged; an empty target returns the same array.
		Array.Resize(ref source, source.Length + target.Length);
		Array.Copy(target, 0, source, num, target.Length);
		return source;
	}

	/// <summary>
	/// Converts the nonce/date to a bytes in byte array and Concats all bytes to combined array.
	/// </summary>
	/// <returns>Combined array</returns>
	private byte[] GetNonceBytes()
	{
		byte[] sourceArray = new byte[0];
		byte[] array = System.Text.Encoding.UTF8.GetBytes(nonceDate.ToString("o"));
		sourceArray = Combine(sourceArray, array);
		byte[] array2 = System.Text.Encoding.UTF8.GetBytes(nonceId.ToString());
		return Combine(sourceArray, array2);
	}
}
