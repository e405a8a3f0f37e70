using System;
using System.Security.Cryptography;
using System.Text;

internal sealed class SignatureHelper
{
	public SignatureHelper() { }

	#region Sample
	/// <summary>
	/// HMAC-SHA512 signature of a lower-cased message, encoded as URL-safe Base64.
	/// </summary>
	/// <param name="message">The message to sign.</param>
	/// <param name="key">The secret key.</param>
	/// <returns> Signature string.</returns>
	public static string ComputeSignature(string message, string key)
	{
		UTF8Encoding encoding = new UTF8Encoding();
		byte[] keyBytes = encoding.GetBytes(key);                   // key
		// Only the message is lower-cased, with the current culture, so the signature ignores
		// message case but not key case.
		byte[] messageBytes = encoding.GetBytes(message.ToLower()); // message

		HMACSHA512 hmac = new HMACSHA512(keyBytes);
		byte[] hash;

		try
		{
			hash = hmac.ComputeHash(messageBytes);
		}
		finally
		{
			((IDisposable)hmac)?.Dispose();
		}

		// SHA-512 gives 64 bytes, which is 88 Base64 characters with two '=' pads, so 86 remain
		// after trimming.
		return Convert.ToBase64String(hash)
			.Replace('+', '-')  // good URL RFC 4648 Sec.5
			.Replace('/', '_')
			.TrimEnd(new char[] { '=' });
	}

	/// <summary>
	/// HMAC-SHA512 signature of raw message bytes, encoded as URL-safe Base64.
	/// </summary>
	/// <param name="message">Raw message bytes.</param>
	/// <param name="key">The secret key.</param>
	/// <returns> Signature string.</returns>
	public static string ComputeSignatureBytes(byte[] message, string key)
	{
		// Unlike ComputeSignature, the bytes are signed as given, with no lower-casing.
		byte[] keyBytes = new UTF8Encoding().GetBytes(key);
		byte[] hash;

		using (HMACSHA512 hmac = new HMACSHA512(keyBytes))
		{
			hash = hmac.ComputeHash(message);
		}

		return Convert.ToBase64String(hash)
			.Replace('+', '-')
			.Replace('/', '_')
			.TrimEnd('=');
	}

	public static string AppendSignature(string url, string id, string key)
	{
		char separator = url.IndexOf('?') == -1 ? '?' : '&';

		url += string.Format(StringTable.GetString(1523054010), separator, StringTable.GetString(1523055611), id);

		// The signature covers the address with the first parameter already appended, so the two
		// steps must stay in this order.
		return url + string.Format(StringTable.GetString(1523053973), StringTable.GetString(1523055371), ComputeSignature(url, key));
	}
	#endregion
}
