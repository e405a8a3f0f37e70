using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// URL signing utilities.
/// </summary>
internal sealed class HmacUrlSigner
{
	/// <summary>
	/// Computes a URL-safe HMAC of the lower-cased text.
	/// </summary>
	public static string ComputeUrlSafeHmac(string text, string key)
	{
		UTF8Encoding encoding = new UTF8Encoding();
		byte[] keyBytes = encoding.GetBytes(key);
		byte[] data = encoding.GetBytes(text.ToLowerInvariant());
		using (HMACSHA512 hmac = new HMACSHA512(keyBytes))
		{
			byte[] hash = hmac.ComputeHash(data);
			return Convert.ToBase64String(hash).Replace('+', '-').Replace('/', '_').TrimEnd(new char[] { '=' });
		}
	}

	/// <summary>
	/// Computes a URL-safe HMAC of the given bytes.
	/// </summary>
	public static string ComputeUrlSafeHmacBytes(byte[] data, string key)
	{
		UTF8Encoding encoding = new UTF8Encoding();
		byte[] keyBytes = encoding.GetBytes(key);
		byte[] input = data;
		using (HMACSHA512 hmac = new HMACSHA512(keyBytes))
		{
			byte[] hash = hmac.ComputeHash(input);
			return Convert.ToBase64String(hash).Replace('+', '-').Replace('/', '_').TrimEnd(new char[] { '=' });
		}
	}

	/// <summary>
	/// Operations to sign a URL
	/// </summary>
	public static string AppendSignedQuery(string url, string appId, string key)
	{
		char separator;
		if (url.IndexOf('?') == -1)
			separator = '?';
		else
			separator = '&';
		url += string.Format(StringTable.DecodeString(2109488388), separator, StringTable.DecodeString(2109489098), appId);
		return url + string.Format(StringTable.DecodeString(2109488437), StringTable.DecodeString(2109489114), ComputeUrlSafeHmac(url, key));
	}
}
