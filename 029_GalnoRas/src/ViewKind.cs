/*
 * Represents one of seven document kinds by a byte code, with code 0 as the unknown kind. Each
 * kind has five string table entries (label, title, summary, token and notes), and three parsers
 * match normalised input against the label, the summary or the notes of six kinds in a fixed
 * order, falling back to the unknown kind. Equality and hashing use only the code, and All
 * enumerates the six known kinds, codes 1 to 6.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using IO = System.IO;

internal struct ViewKind : IEquatable<ViewKind>, IHeaderInfo
{
	/// <summary>
	/// Codes 0 to 6 are the only values the getters and the enumerator create; any other code makes
	/// every text getter throw InvalidEnumArgumentException.
	/// </summary>
	private readonly byte value;

	private ViewKind(byte kindValue)
	{
		value = kindValue;
	}

	private static readonly ViewKind unknown = new ViewKind(0);

	private static readonly ViewKind html = new ViewKind(1);

	private static readonly ViewKind eml = new ViewKind(2);

	private static readonly ViewKind msg = new ViewKind(3);

	private static readonly ViewKind mhtml = new ViewKind(4);

	private static readonly ViewKind pdf = new ViewKind(5);

	private static readonly ViewKind txt = new ViewKind(6);

	/// <summary>
	/// Yields codes 1 to 6 only, so the unknown kind is never enumerated.
	/// </summary>
	public static readonly ViewKindCollection All = new ViewKindCollection();

	/// <summary>
	/// ParseLabel matches against these entries.
	/// </summary>
	public string GetLabel()
	{
		switch (value)
		{
		case 0:
			return StringTable.Lookup(678604579);
		case 1:
			return StringTable.Lookup(678653661);
		case 2:
			return StringTable.Lookup(678653482);
		case 3:
			return StringTable.Lookup(678653478);
		case 6:
			return StringTable.Lookup(678653495);
		case 4:
			return StringTable.Lookup(678653471);
		case 5:
			return StringTable.Lookup(678653544);
		default:
			throw new InvalidEnumArgumentException();
		}
	}

    public string GetTitle()
    {
        switch (value)
        {
        case 0:
            return StringTable.Lookup(678603001);
        case 1:
            return StringTable.Lookup(678653567);
        case 2:
            return StringTable.Lookup(678653556);
        case 3:
            return StringTable.Lookup(678653504);
        case 6:
            return StringTable.Lookup(678653534);
        case 4:
            return StringTable.Lookup(678653524);
        case 5:
            return StringTable.Lookup(678653346);
        default:
            throw new InvalidEnumArgumentException();
        }
    }

    /// <summary>
    /// ParseExtension matches against these entries; the unknown, html and eml kinds share their
    /// entries with GetLabel.
    /// </summary>
    public string GetSummary()
    {
        switch (value)
        {
        case 0:
            return StringTable.Lookup(678604579);
        case 1:
            return StringTable.Lookup(678653661);
        case 2:
            return StringTable.Lookup(678653482);
        case 3:
            return StringTable.Lookup(678653368);
        case 6:
            return StringTable.Lookup(678653366);
        case 4:
            return StringTable.Lookup(678653324);
        case 5:
            return StringTable.Lookup(678653338);
        default:
            throw new InvalidEnumArgumentException();
        }
    }

	/// <summary>
	/// Identical to GetLabel except for the txt kind, which returns its GetSummary entry.
	/// </summary>
	public string GetToken()
	{
		switch (value)
		{
		case 0:
			return StringTable.Lookup(678604579);
		case 1:
			return StringTable.Lookup(678653661);
		case 2:
			return StringTable.Lookup(678653482);
		case 3:
			return StringTable.Lookup(678653478);
		case 6:
			return StringTable.Lookup(678653366);
		case 4:
			return StringTable.Lookup(678653471);
		case 5:
			return StringTable.Lookup(678653544);
		default:
			throw new InvalidEnumArgumentException();
		}
	}

    /// <summary>
    /// ParseMediaType matches against these entries.
    /// </summary>
    public string GetNotes()
    {
        switch (value)
        {
        case 0:
            return StringTable.Lookup(678604579);
        case 1:
            return StringTable.Lookup(678653328);
        case 2:
            return StringTable.Lookup(678653436);
        case 3:
            return StringTable.Lookup(678653407);
        case 4:
            return StringTable.Lookup(678653224);
        case 6:
            return StringTable.Lookup(678653241);
        case 5:
            return StringTable.Lookup(678653213);
        default:
            throw new InvalidEnumArgumentException();
        }
    }

	public static ViewKind GetUnknown()
	{
		return unknown;
	}

	public static ViewKind GetHtml()
	{
		return html;
	}

	public static ViewKind GetEml()
	{
		return eml;
	}

	public static ViewKind GetMsg()
	{
		return msg;
	}

	public static ViewKind GetPdf()
	{
		return pdf;
	}

	public static ViewKind GetMhtml()
	{
		return mhtml;
	}

	public static ViewKind GetTxt()
	{
		return txt;
	}

	public static ViewKind ParseLabel(string label)
	{
		if (label == null)
		{
			throw new ArgumentNullException(StringTable.Lookup(678653304));
		}
		// Whitespace is trimmed both before and after removing quotes, so an input such as ' "Msg"
		// ' becomes msg before it is compared.
		string normalized = label.ToLowerInvariant().Trim().Trim('\'', '"')
			.Trim();
		if (normalized.Equals(GetHtml().GetLabel()))
		{
			return GetHtml();
		}
		if (normalized.Equals(GetEml().GetLabel()))
		{
			return GetEml();
		}
		if (normalized.Equals(GetMsg().GetLabel()))
		{
			return GetMsg();
		}
		if (normalized.Equals(GetTxt().GetLabel()))
		{
			return GetTxt();
		}
		if (normalized.Equals(GetMhtml().GetLabel()))
		{
			return GetMhtml();
		}
		if (normalized.Equals(GetPdf().GetLabel()))
		{
			return GetPdf();
		}
		return GetUnknown();
	}

	/// <summary>
	/// A null name throws, while a blank name or one failing the path check gives the unknown kind.
	/// </summary>
	public static ViewKind ParseExtension(string fileName)
	{
		if (fileName == null)
		{
			throw new ArgumentNullException(StringTable.Lookup(678653301));
		}
		if (string.IsNullOrWhiteSpace(fileName) || !PathChecks.IsValidPath(fileName))
		{
			return GetUnknown();
		}
		string text = IO.Path.GetExtension(fileName);
		// A name with no extension, such as a bare extension typed alone, is compared as a whole.
		if (text == string.Empty)
		{
			text = fileName;
		}
		// For example, the extension ".PDF" of "Report.PDF" becomes "pdf" before the comparisons.
		text = text.TrimStart('.').ToLowerInvariant().Trim();
		if (text.Equals(GetHtml().GetSummary()))
		{
			return GetHtml();
		}
		if (text.Equals(GetEml().GetSummary()))
		{
			return GetEml();
		}
		if (text.Equals(GetMsg().GetSummary()))
		{
			return GetMsg();
		}
		if (text.Equals(GetTxt().GetSummary()))
		{
			return GetTxt();
		}
		if (text.Equals(GetMhtml().GetSummary()))
		{
			return GetMhtml();
		}
		if (text.Equals(GetPdf().GetSummary()))
		{
			return GetPdf();
		}
		return GetUnknown();
	}

	/// <summary>
	/// Input is trimmed and lower-cased only; parameters after the media type are not removed, so
	/// such input does not match and gives the unknown kind.
	/// </summary>
	public static ViewKind ParseMediaType(string mediaType)
	{
		if (mediaType == null)
		{
			throw new ArgumentNullException(StringTable.Lookup(678653250));
		}
		mediaType = mediaType.Trim().ToLowerInvariant();
		if (mediaType.Equals(GetHtml().GetNotes()))
		{
			return GetHtml();
		}
		if (mediaType.Equals(GetEml().GetNotes()))
		{
			return GetEml();
		}
		if (mediaType.Equals(GetMsg().GetNotes()))
		{
			return GetMsg();
		}
		if (mediaType.Equals(GetTxt().GetNotes()))
		{
			return GetTxt();
		}
		if (mediaType.Equals(GetMhtml().GetNotes()))
		{
			return GetMhtml();
		}
		if (mediaType.Equals(GetPdf().GetNotes()))
		{
			return GetPdf();
		}
		return GetUnknown();
	}

	/// <summary>
	/// Returns the first kind that is not unknown and the unknown kind when all entries are
	/// unknown; an empty sequence throws ArgumentException.
	/// </summary>
	public static ViewKind FirstSpecified(ViewKind[] kinds)
	{
		if (EnumerableExtensions.IsEmptySequence(kinds))
		{
			throw new ArgumentException(StringTable.Lookup(678653279), StringTable.Lookup(678653116));
		}
		foreach (ViewKind kind in kinds)
		{
			if (kind != GetUnknown())
			{
				return kind;
			}
		}
		return GetUnknown();
	}

	private static bool AreEqual(ViewKind left, ViewKind right)
	{
		return left.value == right.value;
	}

	public bool Equals(ViewKind other)
	{
		return AreEqual(this, other);
	}

	/// <summary>
	/// Null or any non-ViewKind object gives false; otherwise the codes are compared.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		return obj is ViewKind && AreEqual(this, (ViewKind)obj);
	}

	public static bool operator ==(ViewKind left, ViewKind right)
	{
		return AreEqual(left, right);
	}

	public static bool operator !=(ViewKind left, ViewKind right)
	{
		return !AreEqual(left, right);
	}

	public override int GetHashCode()
	{
		return value.GetHashCode();
	}

	public sealed class ViewKindCollection : IReadOnlyCollection<ViewKind>, IEnumerable<ViewKind>, IEnumerable
	{
		public int Count
		{
			get
			{
				// Fixed at 6, matching the six codes the enumerator yields.
				return 6;
			}
		}

		public IEnumerator<ViewKind> GetEnumerator()
		{
			return new ViewKindEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	private sealed class ViewKindEnumerator : IEnumerator<ViewKind>, IDisposable, IEnumerator
	{
		private byte position;

		public void Dispose()
		{
		}

		/// <summary>
		/// Advances position before the caller reads Current, so the first element has code 1;
		/// after code 6 it resets to 0 and reports the end.
		/// </summary>
		public bool MoveNext()
		{
			if (position == 6)
			{
				position = 0;
				return false;
			}
			position++;
			return true;
		}

		public void Reset()
		{
			position = 0;
		}

		public ViewKind Current
		{
			get
			{
				// Builds a new instance from position, so before the first MoveNext it is the
				// unknown kind.
				return new ViewKind(position);
			}
		}

		object IEnumerator.Current
		{
			get
			{
				return Current;
			}
		}
	}
}
