/*
 * Holds flags that describe a document: compressed, encrypted with a GUID key, signed, sealed, and
 * a format kind that starts as Unknown.
 */
using System;

internal sealed class FlagState
{
	internal bool Compressed;

	internal bool Encrypted;

	internal Guid Key;

	internal bool Signed;

	internal bool Sealed;

	internal DocumentFormat2 Kind = DocumentFormat2.Unknown;

	public bool IsEncrypted()
	{
		return Encrypted;
	}

	public bool IsCompressed()
	{
		return Compressed;
	}

	public DocumentFormat2 GetKind()
	{
		return Kind;
	}

	/// <summary>
	/// Unsupported maps to FileFormat.Unknown. Every other kind is converted by FormatDetector.
	/// </summary>
	public FileFormat GetMappedKind()
	{
		if (Kind == DocumentFormat2.Unsupported)
		{
			return FileFormat.Unknown;
		}
		return FormatDetector.ToLegacyFormat(Kind);
	}
}
