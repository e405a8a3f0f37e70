/*
 * Decides whether stored signature metadata describes a given signature: type and page must match
 * exactly, and position and size must match within a pixel tolerance. The tolerances are static
 * and shared by every instance, with a separate PDF tolerance (25 by default, against 10 for other
 * documents). ElementEquals and FindElement are virtual so subclasses can override them.
 */
using GalnoRas.Signature.Domain.Signatures.MetaInfo;
using GalnoRas.Signature.Domain;
using System;

internal class SignatureMatcher
{
	private static int _differenceInPixels = 10;

	private static int _differenceInPixelsWord = 25;

	internal static int GetDefaultTolerance()
	{
		return _differenceInPixels;
	}

	internal static void SetDefaultTolerance(int value)
	{
		_differenceInPixels = value;
	}

	internal static int GetPdfTolerance()
	{
		return _differenceInPixelsWord;
	}

	internal static void SetPdfTolerance(int value)
	{
		_differenceInPixelsWord = value;
	}

	internal static bool IsWithinTolerance(int first, int second, int tolerance)
	{
		// The bound is inclusive: with tolerance 10, positions 100 and 110 match but 100 and 111
		// do not.
		return Math.Abs(first - second) <= tolerance;
	}

	internal virtual bool ElementEquals(SignatureMetaInfo metaInfo, GalnoRas.Signature.Domain.BaseSignature signature)
	{
		if (signature == null)
		{
			return false;
		}
		if (metaInfo.SignatureType != signature.SignatureType)
		{
			return false;
		}
		// A signature with no page number is treated as page 0.
		if (metaInfo.PageNumber != signature.PageNumber.GetValueOrDefault(0))
		{
			return false;
		}
		int num = GetDefaultTolerance();
		if (signature.GetDocumentType() == DocumentType.Pdf)
		{
			num = GetPdfTolerance();
		}
		if (!IsWithinTolerance(metaInfo.Left, signature.GetOriginalLeft(), num))
		{
			return false;
		}
		if (!IsWithinTolerance(metaInfo.Width, signature.GetOriginalWidth(), num))
		{
			return false;
		}
		if (!IsWithinTolerance(metaInfo.Height, signature.GetOriginalHeight(), num))
		{
			return false;
		}
		return IsWithinTolerance(metaInfo.Top, signature.GetOriginalTop(), num);
	}

	internal virtual GalnoRas.Signature.Domain.BaseSignature FindElement(SignatureMetaInfo metaInfo)
	{
		return null;
	}
}
