/*
 * Creates ZenbeMex documents, either loaded from a stream or empty. Before returning, each
 * overload hands the handler object an argument array of the load options or the new document, the
 * flag and a byte key made from the string.
 */
using ZenbeMex.Loading;
using ZenbeMex;
using System;
using System.IO;
using System.Text;

/// <summary>
/// A util class for document engine
/// </summary>
internal static class DocumentFactory5
	{
	private static readonly Object handler;

	public static Document OpenDocument(Stream stream, LoadOptions loadOptions, Boolean flag, String str)
		{
		var key = Decode (str);
		var args = new object[] { loadOptions, flag, key };

		handler.Equals (args);
		return new Document (stream, loadOptions);
		}

	public static Document OpenDocument(Boolean flag, String str)
		{
		var key = Decode (str);
		var document = new Document ();
		var args = new object[] { document, flag, key };

		handler.Equals (args);
		return document;
		}

	private static byte[] Decode(String str)
		{
		var bytes = Encoding.UTF8.GetBytes (str);
		// Each UTF-8 byte is XORed with 75 in place, and the altered array is returned.
		for (int i = 0, len = bytes.Length; i < len; ++i) bytes [i] ^= 75;
		return bytes;
		}

	}
