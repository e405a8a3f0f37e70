/*
 * Keeps a base64 payload and a content type as strings. OpenStream decodes the payload into a new
 * in-memory stream on each call, while GetLength and HasContent work on the encoded text.
 */
using System;
using System.Security;
using System.IO;

internal sealed class EncodedBlob : FileSourceBase
{
	private string payload = string.Empty;
	
	private string contentType = string.Empty;

	public string GetPayload()
	{
		return payload;
	}
	public void SetPayload(string value)
	{
		payload = value;
	}
	public string GetContentType()
	{
		return contentType;
	}
	public void SetContentType(string value)
	{
		contentType = value;
	}

	public override Stream OpenStream()
	{
		// Convert.FromBase64String throws FormatException for text that isn't valid base64.
		return new MemoryStream(Convert.FromBase64String(GetPayload()));
	}
	
	public override int GetLength()
	{
		// Counts base64 characters, not decoded bytes: a 4-character payload decodes to at most 3
		// bytes.
		return this.GetPayload().Length;
	}
	
	public override bool HasContent()
	{
		return (!string.IsNullOrEmpty(GetPayload()));
	}

	public override string ToString()
	{
		string str = StringPool.Lookup(-187830248);
		return str + this.GetContentType() + StringPool.Lookup(-187794014);
	}
}
