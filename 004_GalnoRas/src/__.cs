/*
 * Several independent types share this file. A chunked text reader walks a linked list of text
 * segments one character at a time, looks ahead to find runs that a format-specific matcher can
 * replace, and returns the replacement characters in place of the matched source text. Other types
 * wrap small values with equality rules: a byte-backed scan mode key, a border radius property and
 * a two-part ASN.1 signing-certificate structure. The rest classify ID3v2 frame ids, log
 * unsupported text signature options, multiply two values read from an inflater, convert typed or
 * textual XMP values, and keep a container's child terms in a singly linked list.
 */
using System;

internal sealed partial class ChunkedTextReader : ICellReader, IFlagReader
{
	/// <summary>
	/// The matcher is fixed at construction; segment and index together mark the source character
	/// the reader is on.
	/// </summary>
	private readonly ITextCursor matcher; private PathSegmentNode segment;

	private int index;

	/// <summary>
	/// The number of source characters covered by the current replacement, so they can be skipped
	/// once the replacement has been read out.
	/// </summary>
	private int replacedLength;

	/// <summary>
	/// When non-null, the reader returns characters from this string at replacementIndex instead of
	/// from the source text.
	/// </summary>
	private string replacement;
	private int replacementIndex;

	internal ChunkedTextReader(ChunkList chunks, BodyFormat format)
	{
		// Index starts at -1 so the first Advance lands on character 0 of the first non-empty
		// segment; a null head makes the first MoveNext return false.
		matcher = CreateMatcher(format); segment = chunks.GetHead(); index = -1;
	}

	/// <summary>
	/// Any format outside the three handled cases throws ArgumentOutOfRangeException.
	/// </summary>
	private static ITextCursor CreateMatcher(BodyFormat type)
	{
		switch (type)
		{
			case BodyFormat.None:
				return NullMatcher.Instance;
			case BodyFormat.Windows1252:
				return new Windows1252Decoder();
			case BodyFormat.Scanned:
				return new ScanRules();
			default:
				throw new System.ArgumentOutOfRangeException("type");
		}
	}

	/// <summary>
	/// Both CreateCursor and CreateForwardCursor produce forward cursors; only CreateReverseCursor
	/// passes false.
	/// </summary>
	IFormulaCell ICellReader.CreateCursor()
	{
		return this.CreateCursor(true);
	}

	IFormulaCell ICellReader.CreateReverseCursor()
	{
		return this.CreateCursor(false);
	}

	IFormulaCell ICellReader.CreateForwardCursor()
	{
		return this.CreateCursor(true);
	}

	private IFormulaCell CreateCursor(bool forward)
	{
		CheckState();
		return new ChunkedTextReader.Cursor(this, forward);
	}

	private void CheckState()
	{
	}

	/// <summary>
	/// While a replacement is pending, each call steps through it; past its last character the rest
	/// of the matched source run is skipped. The reader then moves one source character, feeds
	/// characters from there to the matcher as a lookahead, and rewinds. For example, a 3-character
	/// match with replacement "x" returns 'x' once, then SkipReplaced moves forward 2, and Advance
	/// steps past the match.
	/// </summary>
	bool IFlagReader.MoveNext()
	{
		if (replacement != null)
		{
			if (replacementIndex + 1 < replacement.Length)
			{
				replacementIndex++;
				return true;
			}
			SkipReplaced();
			replacement = null;
		}

		if (!Advance())
		{
			return false;
		}
		// The matching loop moves the position speculatively, so it is saved here and restored
		// after the lookahead.
		var savedSegment = segment;
		var savedIndex = index;
		do
		{
		}
		while (matcher.Accept(segment.GetText()[index]) && Advance());
		segment = savedSegment;
		index = savedIndex;
		if (matcher.AtEnd())
		{
			replacedLength = matcher.Position();
			replacement = matcher.Current();
			// A null or empty replacement throws, so a match always yields at least one character
			// for GetCurrent.
			if (string.IsNullOrEmpty(replacement))
			{
				throw new System.InvalidOperationException();
			}

			replacementIndex = 0;
		}
		// The matcher is reset whether or not a match was found, so every lookahead starts fresh.
		matcher.Reset();
		return true;
	}

	/// <summary>
	/// Advances replacedLength - 1 times because the reader already sits on the first matched
	/// character; a value of 0 or 1 moves nothing, and running out of text throws.
	/// </summary>
	private void SkipReplaced()
	{
		for (int i = 0; i < replacedLength - 1; i++)
		{
			if (!Advance())
			{
				throw new System.InvalidOperationException();
			}
		}
	}

	/// <summary>
	/// Returns false at the end of the text and leaves segment null, so later calls keep returning
	/// false; empty segments are skipped.
	/// </summary>
	private bool Advance()
	{
		if (segment == null)
		{
			return false;
		}

		if (index + 1 < segment.GetText().Length)
		{
			index++;
			return true;
		}
		segment = segment.GetNext();
		while (segment != null)
		{
			if (segment.GetText().Length != 0)
			{
				index = 0;
				return true;
			}
			segment = segment.GetNext();
		}
		return false;
	}

	char IFlagReader.GetCurrent()
	{
		CheckState();
		// Characters for which IsQuoteChar holds become '"', and those for which IsDashChar holds
		// become '-'; the quote test runs first.
		char current = replacement != null ? replacement[replacementIndex] : segment.GetText()[index];
		if (TextUtilities.IsQuoteChar(current)) return '"'; if (TextUtilities.IsDashChar(current)) return '-';
		return current;
	}

	/// <summary>
	/// Every type query on this reader returns false, and the formula, row, column and value
	/// accessors throw InvalidOperationException; the reader only supplies cursors and characters.
	/// </summary>
	bool ICellReader.IsFormula()
	{
		return false;
	}

	bool ICellReader.IsArrayFormula()
	{
		return false;
	}

	bool ICellReader.IsSharedFormula()
	{
		return false;
	}

	bool ICellReader.IsError()
	{
		return false;
	}

	bool ICellReader.IsDate()
	{
		return false;
	}

	bool ICellReader.IsNumeric()
	{
		return false;
	}

	string ICellReader.GetFormula()
	{
		throw new System.InvalidOperationException();
	}

	int ICellReader.GetRow()
	{
		throw new System.InvalidOperationException();
	}

	int ICellReader.GetColumn()
	{
		throw new System.InvalidOperationException();
	}

	object ICellReader.GetValue()
	{
		throw new System.InvalidOperationException();
	}

	bool ICellReader.HasStyle()
	{
		return false;
	}

	bool ICellReader.IsMerged()
	{
		return false;
	}

	private sealed partial class Cursor : IFormulaCell
	{
		/// <summary>
		/// Each cursor keeps its owner, its direction and fields for its own segment and index.
		/// </summary>
		private readonly ChunkedTextReader owner; private readonly bool forward; private PathSegmentNode currentSegment; private int currentIndex;

		internal Cursor(ChunkedTextReader reader, bool isForward)
		{
			owner = reader; forward = isForward; Initialize();
		}
	}
}

/// <summary>
/// Backed by a single byte: 0 is Progressive and 1 is Interlaced.
/// </summary>
internal struct ScanMode2 : IPageAttribute, IKeyedBase, System.IEquatable<IKeyedBase>, System.IEquatable<ScanMode2>
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly byte value;

	private ScanMode2(byte mode)
	{
		value = mode;
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal static readonly ScanMode2 Progressive = new ScanMode2(0);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal static readonly ScanMode2 Interlaced = new ScanMode2(1);

	public string Key()
	{
		// Progressive yields "scan: progressive", Interlaced yields "scan: interlace".
		return string.Concat("scan: ", Namespace());
	}

	[System.Runtime.CompilerServices.SpecialName()]
	public string Namespace()
	{
		// Any non-zero byte reads as "interlace".
		if (value == 0)
		{
			return "progressive";
		}
		return "interlace";
	}

	public bool Equals(ScanMode2 other)
	{
		return value == other.value;
	}

	public bool Equals(IKeyedBase other)
	{
		// Only another ScanMode2 can be equal; any other IKeyedBase returns false.
		if (!(other is ScanMode2))
		{
			return false;
		}
		return Equals((ScanMode2)other);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (!(obj is ScanMode2))
		{
			return false;
		}
		return Equals((ScanMode2)obj);
	}

	public override int GetHashCode()
	{
		// The hash is taken from the byte alone, matching Equals.
		return value.GetHashCode();
	}
}

internal static class FrameIdClassifier
{
	public static bool IsTextFrame(GalnoRas.Metadata.Formats.Audio.ID3V2TagFrame frame)
	{
		return IsTextFrame(frame.Id);
	}

	/// <summary>
	/// Determines whether specified value is text frame or not
	/// </summary>
	/// <param name="frameId"></param>
	/// <returns>
	/// 	<c>true</c> if frame is valid; otherwise, <c>false</c>.
	/// </returns>
	public static bool IsTextFrame(string frameId)
	{
		// "TIT2" is a text frame; "TXXX" is excluded, and null or any id whose length is not 4,
		// such as "TIT", is rejected.
		if (frameId == null || frameId.Length != 4 || frameId == "TXXX")
		{
			return false;
		}
		return frameId.StartsWith("T");
	}

	/// <summary>
	/// Determines whether specified value is URL link frame or not
	/// </summary>
	/// <param name="frameId"></param>
	/// <returns>
	/// 	<c>true</c> if frame is valid; otherwise, <c>false</c>.
	/// </returns>
	public static bool IsUrlFrame(string frameId)
	{
		// Same rule for URL frames: "WCOM" passes, "WXXX" is excluded, and ids whose length is not
		// 4 are rejected.
		if (frameId == null || frameId.Length != 4 || frameId == "WXXX")
		{
			return false;
		}
		return frameId.StartsWith("W");
	}
}

internal sealed partial class BorderTopRightRadius : BorderRadiusValue, System.IEquatable<BorderTopRightRadius>
{
	/// <summary>
	/// Version returns this name.
	/// </summary>
	public const string Name = "border-top-right-radius";

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly BorderTopRightRadius First = new BorderTopRightRadius(1, LengthPair2.Default);
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly BorderTopRightRadius Second = new BorderTopRightRadius(2, LengthPair2.Default);
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly BorderTopRightRadius Third = new BorderTopRightRadius(3, LengthPair2.Default);

	[System.Runtime.CompilerServices.SpecialName()]
	public override string Version()
	{
		return Name;
	}

	public bool Equals(BorderTopRightRadius other)
	{
		// Every equality path, operators included, goes through BorderRadiusValue.AreEqual.
		return BorderRadiusValue.AreEqual(this, other);
	}

	public override bool Equals(object obj)
	{
		return BorderRadiusValue.AreEqual(this, obj);
	}

	protected override bool EqualsCore(BorderRadiusValue other)
	{
		return BorderRadiusValue.AreEqual(this, other);
	}

	public override bool Equals(IVersionedItem other)
	{
		// The cast to object selects the object overload of AreEqual.
		return BorderRadiusValue.AreEqual(this, (object)other);
	}

	public override int GetHashCode()
	{
		// Scales the base hash by 888; overflow wraps in the default unchecked context.
		return 888 * base.GetHashCode();
	}

	public static bool operator==(BorderTopRightRadius left, BorderTopRightRadius right)
	{
		return BorderRadiusValue.AreEqual(left, right);
	}

	public static bool operator!=(BorderTopRightRadius left, BorderTopRightRadius right)
	{
		return !BorderRadiusValue.AreEqual(left, right);
	}

	public static BorderTopRightRadius Create(LengthPair2 value)
	{
		return new BorderTopRightRadius(0, value);
	}
}

internal sealed class TextSignatureVerifier3 : EnabledComponent
{
	/// <summary>
	/// Set only through the constructor.
	/// </summary>
	private VerifyOptionsCollection options;

	public TextSignatureVerifier3(VerifyOptionsCollection verifyOptions)
	{
		SetOptions(verifyOptions);
	}

	private VerifyOptionsCollection GetOptions()
	{
		return options;
	}

	private void SetOptions(VerifyOptionsCollection verifyOptions)
	{
		options = verifyOptions;
	}

	public override void Reset()
	{
		// Options that are not TextVerifyOptions are skipped. Image and Watermark implementations
		// each log the implementation name, the loop keeps going, and other implementations
		// produce nothing.
		foreach (GalnoRas.Signature.Options.VerifyOptions verifyOptions in GetOptions().GetOptionsForType(GalnoRas.Signature.Domain.SignatureType.Text))
		{
			GalnoRas.Signature.Options.TextVerifyOptions textOptions = verifyOptions as GalnoRas.Signature.Options.TextVerifyOptions;
			if (textOptions == null)
			{
				continue;
			}
			if (textOptions.SignatureImplementation == GalnoRas.Signature.Domain.TextSignatureImplementation.Image || textOptions.SignatureImplementation == GalnoRas.Signature.Domain.TextSignatureImplementation.Watermark)
			{
				LogFormat("GALNORAS.SIGNATURE.VERIFICATION.UNSUPPORRTED.TEXTIMPLEMENTATION", new System.String[] { textOptions.SignatureImplementation.ToString() });
			}
		}
	}
}

internal sealed class SizeProductEncoder : ObjectFactory
{
	/// <summary>
	/// Reads two values and pushes their product, so 3 and 4 push 12; int overflow wraps.
	/// </summary>
	public override void Apply(StreamInflater inflater)
	{
		int first = inflater.ReadBufferedBits();
		int second = inflater.ReadBufferedBits();
		inflater.PushBits(second * first);
	}
}

internal sealed class XmpValueConverter
{
	/// <summary>
	/// Every converter in this class uses one pattern: null in gives null out, a value already of
	/// the target type is used directly, and an XmpText is parsed. An ArgumentException from
	/// parsing, or any other value type, yields null, while other exceptions propagate.
	/// </summary>
	public GalnoRas.Metadata.Standards.Xmp.XmpRational AsRational(GalnoRas.Metadata.Standards.Xmp.XmpValueBase value)
	{
		if (value == null)
		{
			return null;
		}
		GalnoRas.Metadata.Standards.Xmp.XmpRational rational = value as GalnoRas.Metadata.Standards.Xmp.XmpRational;
		if (rational != null)
		{
			return rational;
		}
		GalnoRas.Metadata.Standards.Xmp.XmpText text = value as GalnoRas.Metadata.Standards.Xmp.XmpText;
		if (text == null)
		{
			return null;
		}
		try
		{
			return new GalnoRas.Metadata.Standards.Xmp.XmpRational(text.Value);
		}
		catch (System.ArgumentException)
		{
			return null;
		}
	}

	/// <summary>
	/// A null Nullable&lt;bool&gt; means absent, unconvertible or unparsable, never false.
	/// </summary>
	public System.Nullable<bool> AsBoolean(GalnoRas.Metadata.Standards.Xmp.XmpValueBase value)
	{
		if (value == null)
		{
			return default(System.Nullable<bool>);
		}
		GalnoRas.Metadata.Standards.Xmp.XmpBoolean boolean = value as GalnoRas.Metadata.Standards.Xmp.XmpBoolean;
		if (boolean != null)
		{
			return new System.Nullable<bool>(boolean.Value);
		}
		GalnoRas.Metadata.Standards.Xmp.XmpText text = value as GalnoRas.Metadata.Standards.Xmp.XmpText;
		if (text == null)
		{
			return default(System.Nullable<bool>);
		}
		try
		{
			return new System.Nullable<bool>(new GalnoRas.Metadata.Standards.Xmp.XmpBoolean(text.Value).Value);
		}
		catch (System.ArgumentException)
		{
			return default(System.Nullable<bool>);
		}
	}

	/// <summary>
	/// Integers pass through the same null, typed and text steps, and both the typed and parsed
	/// values are cast to int.
	/// </summary>
	public System.Nullable<int> AsInteger(GalnoRas.Metadata.Standards.Xmp.XmpValueBase value)
	{
		if (value == null)
		{
			return default(System.Nullable<int>);
		}
		GalnoRas.Metadata.Standards.Xmp.XmpInteger integer = value as GalnoRas.Metadata.Standards.Xmp.XmpInteger;
		if (integer != null)
		{
			return new System.Nullable<int>((int)integer.Value);
		}
		GalnoRas.Metadata.Standards.Xmp.XmpText text = value as GalnoRas.Metadata.Standards.Xmp.XmpText;
		if (text == null)
		{
			return default(System.Nullable<int>);
		}
		try
		{
			integer = new GalnoRas.Metadata.Standards.Xmp.XmpInteger(text.Value);
			return new System.Nullable<int>((int)integer.Value);
		}
		catch (System.ArgumentException)
		{
			return default(System.Nullable<int>);
		}
	}

	/// <summary>
	/// Real numbers follow the same steps and yield a null Nullable&lt;double&gt; on failure.
	/// </summary>
	public System.Nullable<double> AsReal(GalnoRas.Metadata.Standards.Xmp.XmpValueBase value)
	{
		if (value == null)
		{
			return default(System.Nullable<double>);
		}
		GalnoRas.Metadata.Standards.Xmp.XmpReal real = value as GalnoRas.Metadata.Standards.Xmp.XmpReal;
		if (real != null)
		{
			return new System.Nullable<double>(real.Value);
		}
		GalnoRas.Metadata.Standards.Xmp.XmpText text = value as GalnoRas.Metadata.Standards.Xmp.XmpText;
		if (text == null)
		{
			return default(System.Nullable<double>);
		}
		try
		{
			real = new GalnoRas.Metadata.Standards.Xmp.XmpReal(text.Value);
			return new System.Nullable<double>(real.Value);
		}
		catch (System.ArgumentException)
		{
			return default(System.Nullable<double>);
		}
	}

	/// <summary>
	/// Dates and GUIDs below follow the same steps and yield null on failure.
	/// </summary>
	public System.Nullable<System.DateTime> AsDate(GalnoRas.Metadata.Standards.Xmp.XmpValueBase value)
	{
		if (value == null)
		{
			return default(System.Nullable<System.DateTime>);
		}
		GalnoRas.Metadata.Standards.Xmp.XmpDate date = value as GalnoRas.Metadata.Standards.Xmp.XmpDate;
		if (date != null)
		{
			return new System.Nullable<System.DateTime>(date.Value);
		}
		GalnoRas.Metadata.Standards.Xmp.XmpText text = value as GalnoRas.Metadata.Standards.Xmp.XmpText;
		if (text == null)
		{
			return default(System.Nullable<System.DateTime>);
		}
		try
		{
			date = new GalnoRas.Metadata.Standards.Xmp.XmpDate(text.Value);
			return new System.Nullable<System.DateTime>(date.Value);
		}
		catch (System.ArgumentException)
		{
			return default(System.Nullable<System.DateTime>);
		}
	}

	public System.Nullable<System.Guid> AsGuid(GalnoRas.Metadata.Standards.Xmp.XmpValueBase value)
	{
		if (value == null)
		{
			return default(System.Nullable<System.Guid>);
		}
		GalnoRas.Metadata.Standards.Xmp.XmpGuid guid = value as GalnoRas.Metadata.Standards.Xmp.XmpGuid;
		if (guid != null)
		{
			return new System.Nullable<System.Guid>(guid.Value);
		}
		GalnoRas.Metadata.Standards.Xmp.XmpText text = value as GalnoRas.Metadata.Standards.Xmp.XmpText;
		if (text == null)
		{
			return default(System.Nullable<System.Guid>);
		}
		try
		{
			guid = new GalnoRas.Metadata.Standards.Xmp.XmpGuid(text.Value);
			return new System.Nullable<System.Guid>(guid.Value);
		}
		catch (System.ArgumentException)
		{
			return default(System.Nullable<System.Guid>);
		}
	}
}

/// <summary>
/// The CertificateList object, defined in section 5.1, does not relate the revocation status
/// information with the signing certificate. This attribute is the "right tool" for this
/// purpose. It deals with the attribute revocation problem by including within a CertificateList
/// the ESS-signing-certificate attribute. To do so, the basic model of CertificateList can be
/// used with the entryExtensions field of revokedCertificates within the CertificateList
/// extended to include the ESS-signing-certificate attribute.
/// </summary>
internal sealed class SigningCertificate2 : AsnEncodable
{
	/// <summary>
	/// The certificate sequence is always set; the policies sequence stays null when absent.
	/// </summary>
	private EncodableSequence certificates; private EncodableSequence policies;

	public SigningCertificate2(EncodableSequence sequence)
	{
		// Only sequences with one or two elements are accepted, and the error message reports the
		// actual count.
		if (sequence.GetCount() < 1 || sequence.GetCount() > 2)
		{
			throw new System.ArgumentException("Bad sequence size: " + System.Convert.ToString(sequence.GetCount(), System.Globalization.CultureInfo.InvariantCulture));
		}

		certificates = EncodableSequence.FromObject(sequence[0]);

		if (sequence.GetCount() > 1)
		{
			policies = EncodableSequence.FromObject(sequence[1]);
		}
	}

	/// <summary>
	/// Wraps a single certificate id in a sequence and leaves policies null.
	/// </summary>
	public SigningCertificate2(EssCertificateId certificateId)
	{
		certificates = new DerSequence(certificateId);
	}

	public static SigningCertificate2 GetInstance(object obj)
	{
		// Null is returned as null and an existing instance as-is; a sequence is parsed, and
		// anything else throws.
		if (obj == null || obj is SigningCertificate2)
		{
			return (SigningCertificate2)obj;
		}
		if (obj is EncodableSequence)
		{
			return new SigningCertificate2((EncodableSequence)obj);
		}
		throw new System.ArgumentException("unknown object in 'SigningCertificate' factory : " + obj.GetType().Name + ".");
	}

	public EssCertificateId[] GetCertificates()
	{
		// Builds a new array on each call by converting every element.
		EssCertificateId[] result = new EssCertificateId[certificates.GetCount()];
		for (int i = 0; i != certificates.GetCount(); i++)
		{
			result[i] = EssCertificateId.GetInstance(certificates[i]);
		}
		return result;
	}

	public PairNode[] GetPolicies()
	{
		// Returns null rather than an empty array when no policies were present.
		if (policies == null)
		{
			return null;
		}
		PairNode[] result = new PairNode[policies.GetCount()];
		for (int i = 0; i != policies.GetCount(); i++)
		{
			result[i] = PairNode.FromObject(policies[i]);
		}
		return result;
	}

	public override PdfObject GetContent()
	{
		// Certificates are written first and policies only when present, matching the order the
		// sequence constructor reads.
		ItemList items = new ItemList(new AsnEncodable[] { certificates });
		if (policies != null)
		{
			items.AddRange(new AsnEncodable[] { policies });
		}
		return new DerSequence(items);
	}
}

/// <summary>
/// Children form a singly linked list through GetNext and SetNext, starting at firstChild.
/// </summary>
internal abstract class ChainedTerm : ScopeBinder
{
	private ScopeBinder firstChild;

	/// <summary>
	/// Validates child terms.
	/// </summary>
	protected void Traverse(ISerializer serializer, System.Collections.IDictionary values, TraversalState state)
	{
		// Children are processed in the order they were appended.
		for (ScopeBinder child = GetFirstChild(); child != null; child = child.GetNext())
		{
			child.Process(serializer, values, state);
		}
	}

	internal void Append(ScopeBinder term, BandNode band)
	{
		// The check runs before any linking, so a rejected term leaves the list unchanged.
		if (!CanAttach(term, band))
		{
			throw new ChartTemplateException("Illegal usage of a term.");
		}

		if (firstChild == null)
		{
			firstChild = term;
		}
		else
		{
			// Walks to the tail on every append, so appending costs time linear in the number of
			// children.
			ScopeBinder last = firstChild;
			for (; last.GetNext() != null; last = last.GetNext())
			{
			}
			last.SetNext(term);
		}
		term.SetParent(this);
		// A null band leaves the term's band untouched.
		if (band != null)
		{
			term.SetBand(band);
		}
		// The hook runs only after the term is linked and its parent set.
		OnAttached(term);
	}

	/// <summary>
	/// Standalone terms are rejected; a term that does not require a band is accepted; otherwise a
	/// non-null band is needed.
	/// </summary>
	protected virtual bool CanAttach(ScopeBinder term, BandNode band)
	{
		if (term.IsStandalone())
		{
			return false;
		}
		if (!term.RequiresBand())
		{
			return true;
		}
		return band != null;
	}

	protected virtual void OnAttached(ScopeBinder term)
	{
	}

	internal ScopeBinder GetFirstChild()
	{
		return firstChild;
	}

	[System.Runtime.CompilerServices.SpecialName()]
	internal override bool IsContainer()
	{
		return true;
	}
}
