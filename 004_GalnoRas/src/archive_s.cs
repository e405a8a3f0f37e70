/// <summary>
/// Holds several unrelated internal helpers of a document-processing library. A struct keeps the
/// value of the CSS "page" property. It is either the auto keyword, a custom identifier, or one of
/// three global keywords, with value equality over its kind and identifier. One class pulls the
/// maker-note block out of a JPEG's Exif segment, and another signs and verifies byte streams with
/// an RSA probabilistic signature scheme built on an MGF1 mask generator. The remaining types do
/// these jobs: clone an article element, stamp images during signing, join names of selected list
/// entries, add a text watermark shape to a diagram page, and write mapped character codes as hex.
/// </summary>
internal struct CssKeywordValue : IValueItem, ICssValue, System.IEquatable<IValueItem>, System.IEquatable<CssKeywordValue>
{
	/// <summary>
	/// Used as the property name in both serialization methods, so every value of this struct
	/// writes itself as a "page" declaration.
	/// </summary>
	public const string Name = "page";

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly byte kind;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly string ident;

	/// <summary>
	/// Private, so values come only from the static fields below and FromIdent; the constructors
	/// here only pass kinds 0 to 4. A default(CssKeywordValue) has kind 0 and a null ident, so it
	/// compares equal to Auto.
	/// </summary>
	private CssKeywordValue(byte kind, string ident)
	{
		this.kind = kind;
		this.ident = ident;
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly CssKeywordValue Auto = new CssKeywordValue(0, null);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly CssKeywordValue Inherit = new CssKeywordValue(2, null);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly CssKeywordValue Initial = new CssKeywordValue(3, null);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly CssKeywordValue Unset = new CssKeywordValue(4, null);

	[System.Runtime.CompilerServices.SpecialName]
	public string PropertyName()
	{
		return Name;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsValid()
	{
		return true;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public CssValueKind ValueKind()
	{
		// Returns the enum's zero value for every instance, whatever the kind.
		return default(CssValueKind);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsAuto()
	{
		return kind == 0;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsGlobalKeyword()
	{
		return kind >= 2;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string Keyword()
	{
		// Maps kind to the CSS text; kind 1 returns the stored identifier as given, with its case
		// kept.
		switch (kind)
		{
		default:
			break;
		case 0:
			return "auto";
		case 1:
			return ident;
		case 2:
			return "inherit";
		case 3:
			return "initial";
		case 4:
			return "unset";
		}
		// Reached only for a kind outside 0 to 4, which the constructors shown here never create.
		throw new System.InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", kind));
	}

	public string ToCssString(IStringAttributes attributes)
	{
		// Both serializers pass the property name and keyword text through, so output differs only
		// in whether it returns a string or writes to the writer.
		return HtmlSerializer.FormatCssDeclaration(Name, Keyword(), attributes);
	}

	public void WriteCss(IStringAttributes attributes, System.IO.TextWriter writer)
	{
		HtmlSerializer.WriteCssDeclaration(Name, Keyword(), attributes, writer);
	}

	public bool Equals(CssKeywordValue other)
	{
		// Kind is compared first; the identifier is then compared ordinally, so "Foo" and "foo"
		// custom identifiers are different values.
		if (kind == other.kind)
		{
			return string.Equals(ident, other.ident, System.StringComparison.Ordinal);
		}
		return false;
	}

	bool System.IEquatable<IValueItem>.Equals(IValueItem other)
	{
		// Boxes the argument and reuses Equals(object), so null or any other IValueItem type gives
		// false.
		return Equals((object)other);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (obj is CssKeywordValue)
		{
			return Equals((CssKeywordValue)obj);
		}
		return false;
	}

	public override int GetHashCode()
	{
		// Example: Inherit has kind 2 and no ident, giving 2 * 397 ^ 0 = 794; a custom ident mixes
		// in its string hash.
		return kind.GetHashCode() * 397 ^ ((ident != null) ? ident.GetHashCode() : 0);
	}

	public static bool operator ==(CssKeywordValue left, CssKeywordValue right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(CssKeywordValue left, CssKeywordValue right)
	{
		return !left.Equals(right);
	}

	public static CssKeywordValue FromIdent(string ident)
	{
		// The identifier must pass the custom-ident check before anything else; its error message
		// is put into the exception text.
		ErrorDetails error = CssIdentifiers2.ValidateCustomIdent(ident);
		if (error != null)
		{
			throw new System.ArgumentException(string.Format("Specified ident '{0}' is invalid: {1}", ident, error.Message()), "ident");
		}
		// Rejected case-insensitively so that "AUTO" cannot become a kind-1 value that looks like
		// Auto but does not equal it.
		if (string.Equals("auto", ident, System.StringComparison.OrdinalIgnoreCase))
		{
			throw new System.ArgumentException("Specified ident cannot have an 'auto' value", "ident");
		}
		return new CssKeywordValue(1, ident);
	}
}
internal sealed partial class ExifMakerNoteExtractor : JpegSegmentWriter
{
	/// <summary>
	/// Returns null when no maker note is found; otherwise the factory gets the byte order, camera
	/// make, raw bytes and both offsets that FindMakerNote worked out.
	/// </summary>
	public GalnoRas.Metadata.Standards.Exif.MakerNote.MakerNotePackage ReadMakerNote()
	{
		ExifMakerNoteExtractor.MakerNoteData data = FindMakerNote();
		if (data != null)
		{
			MakerNoteFactory factory = new MakerNoteFactory();
			return factory.CreateMakerNote(data.IsBigEndian(), data.Make(), data.Data(), data.DataOffset(), data.BaseOffset());
		}
		return null;
	}

	public bool HasMakerNote()
	{
		// Runs the full segment search and TIFF parse again, so calling this and then
		// ReadMakerNote parses the file twice.
		return FindMakerNote() != null;
	}

	internal ExifMakerNoteExtractor.MakerNoteData FindMakerNote()
	{
		// The maker note is looked for only in an APP1 segment whose header matches this string;
		// any other JPEG yields null.
		SegmentEntry segment = FindSegment(JpegMarker.App1, "Exif\0\0");
		if (segment != null)
		{
			// The TIFF reader starts 6 bytes past the value GetPayloadEnd returns, and this offset
			// is also used as the base for maker-note offsets.
			long tiffOffset = segment.GetPayloadEnd() + 6;
			TiffReader reader = new TiffReader(ActiveStream(), tiffOffset);
			string make = ReadCameraMake(reader);
			TiffTag2 makerNoteTag = FindMakerNoteTag(reader);
			if (make != null && makerNoteTag != null && makerNoteTag.GetDataBytes() != null)
			{
				// All three of make, tag and tag bytes must be present. The data offset is the
				// tag's integer value added to the TIFF start; for example, tiffOffset 30 and tag
				// value 900 give 930, with 30 kept as the base offset.
				return new ExifMakerNoteExtractor.MakerNoteData(make, makerNoteTag.GetDataBytes(), reader.IsBigEndian(), (uint)tiffOffset + TiffTagUtils.GetIntegerValue(makerNoteTag, reader.GetConverter()), (uint)tiffOffset);
			}
		}
		return null;
	}

	private string ReadCameraMake(TiffReader reader)
	{
		// Missing make tag, or one that is not an ASCII tag, gives null, which stops FindMakerNote
		// from returning data.
		TiffTag2 makeTag = reader.FindTag(GalnoRas.Metadata.Formats.Image.TiffTagID.Make, true);
		if (makeTag == null)
		{
			return null;
		}
		GalnoRas.Metadata.Formats.Image.TiffAsciiTag asciiTag = reader.GetDirectories().bzbt(makeTag) as GalnoRas.Metadata.Formats.Image.TiffAsciiTag;
		if (asciiTag == null)
		{
			return null;
		}
		return asciiTag.TagValue;
	}

	private TiffTag2 FindMakerNoteTag(TiffReader reader)
	{
		// The maker note lives in the Exif sub-directory, so that directory is found first and the
		// tag is looked up within its owner.
		ParsedRecord exifDirectory = reader.FindTagValue(GalnoRas.Metadata.Formats.Image.TiffTagID.ExifIfd, false);
		if (exifDirectory == null)
		{
			return null;
		}
		TiffTag2 makerNoteTag = exifDirectory.Owner().xze(GalnoRas.Metadata.Formats.Image.TiffTagID.MakerNote);
		if (makerNoteTag == null)
		{
			return null;
		}
		// The tag's bytes are loaded here so that FindMakerNote can read GetDataBytes right after.
		reader.LoadTagData(makerNoteTag);
		return makerNoteTag;
	}

	internal sealed partial class MakerNoteData
	{
		private string make;

		private byte[] data;

		private bool isBigEndian;

		private uint dataOffset;

		private uint baseOffset;

		/// <summary>
		/// Fields are set through setter methods in the order the arguments arrive.
		/// </summary>
		public MakerNoteData(string make, byte[] data, bool isBigEndian, uint dataOffset, uint baseOffset)
		{
			SetMake(make);
			SetData(data);
			SetIsBigEndian(isBigEndian);
			SetDataOffset(dataOffset);
			SetBaseOffset(baseOffset);
		}
	}
}
internal sealed class ArticleTag : SectioningFlowElement
{
	public const string TagName = "article";

	[System.Runtime.CompilerServices.SpecialName]
	public override string LocalName()
	{
		return TagName;
	}

	protected internal override CssNodeBase CloneNode()
	{
		ArticleTag clone = new ArticleTag();
		// Copies the attributes with no exclusions; this method creates a new element and copies
		// nothing but the attributes onto it.
		AttributeCollection2.CopyExcept(GetAttributes(), clone.GetAttributes(), null);
		return clone;
	}
}
internal sealed class StampSignatureApplier : TypeCache<StampSignatureApplier>, ISigner
{
	public void Sign(SignedDocumentProcessor processor)
	{
		// The image of the processor's signature is stamped once for each option in the collection
		// returned by brwe.
		ImageSignature3 signature = processor as ImageSignature3;
		if (signature.Image() != null)
		{
			foreach (GalnoRas.Signature.Options.SignOptions secondaryOption in signature.GetSignOptions().brwe())
			{
				// Options that are not stamp options become null here, and ApplyStamp ignores
				// them.
				ApplyStamp(signature, secondaryOption as GalnoRas.Signature.Options.StampSignOptions);
				// Cancellation is checked after each stamp, so the stamp already in progress
				// always finishes.
				if (processor.GetIsCanceled())
				{
					break;
				}
			}
		}
	}

	public void SignWithOptions(SignedDocumentProcessor processor, GalnoRas.Signature.Options.SignOptions options)
	{
		ImageSignature3 signature = processor as ImageSignature3;
		GalnoRas.Signature.Options.StampSignOptions stampOptions = options as GalnoRas.Signature.Options.StampSignOptions;
		ApplyStamp(signature, stampOptions);
	}

	private void ApplyStamp(ImageSignature3 signature, GalnoRas.Signature.Options.StampSignOptions options)
	{
		// Does nothing when there is no signature, no image or no stamp options.
		SelneNo.Image image = signature?.Image();
		if (image != null && options != null)
		{
			try
			{
				// The renderer is prepared with the image before the stream and rotation are read
				// and the image is signed.
				options.GetOrCreateRenderer().bhfy(image);
				System.IO.Stream stream = options.GetOrCreateStream();
				int rotationAngle = options.RotationAngle;
				SignatureImageHelper.SignImage(image, stream, rotationAngle, options, signature);
			}
			finally
			{
				// Runs in finally, so this call on the options happens even when rendering or
				// signing throws.
				options.__nd9d569c3bbecd94d441ddc70();
			}
		}
	}
}
internal sealed class PssSigner : IBufferWriter3
{
	/// <summary>
	/// Signing and verification feed the message into the first digest. The second digest hashes
	/// the padded block M', and the third drives the MGF1 mask.
	/// </summary>
	private readonly IByteStream contentDigest1;

	private readonly IByteStream contentDigest2;

	private readonly IByteStream mgfDigest;

	private readonly IStreamFilter cipher;

	private RandomSource2 random;

	private int hashLength;

	private int mgfHashLength;

	private int saltLength;

	private int emBits;

	/// <summary>
	/// salt, mDash and block are reused across calls; mDash is 8 leading zero bytes, then the
	/// message hash, then the salt.
	/// </summary>
	private byte[] salt;

	private byte[] mDash;

	private byte[] block;

	private byte trailer;

	private PssSigner(IStreamFilter cipher, IByteStream contentDigest1, IByteStream contentDigest2, IByteStream mgfDigest, int saltLength, byte trailer)
	{
		this.cipher = cipher;
		this.contentDigest1 = contentDigest1;
		this.contentDigest2 = contentDigest2;
		this.mgfDigest = mgfDigest;
		// Hash lengths are taken from GetPosition on the second digest and on the MGF digest, and
		// size the buffers below.
		hashLength = contentDigest2.GetPosition();
		mgfHashLength = mgfDigest.GetPosition();
		this.saltLength = saltLength;
		salt = new byte[saltLength];
		// Example: a 32-byte hash and 32-byte salt give mDash of 8 + 32 + 32 = 72 bytes, with the
		// first 8 left zero.
		mDash = new byte[8 + saltLength + hashLength];
		this.trailer = trailer;
	}

	public static PssSigner Create(IStreamFilter cipher, IByteStream digest)
	{
		// Uses the given digest for both hashing and MGF1, with the salt as long as the hash and
		// trailer byte 188.
		return new PssSigner(cipher, new DefaultCipherAlgorithm(), digest, digest, digest.GetPosition(), 188);
	}

	public static PssSigner Create(IStreamFilter cipher, IByteStream contentDigest, IByteStream mgfDigest, int saltLength, byte trailer)
	{
		return new PssSigner(cipher, new DefaultCipherAlgorithm(), contentDigest, mgfDigest, saltLength, trailer);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string AlgorithmName()
	{
		// The name comes from the MGF digest's string plus a fixed suffix.
		return mgfDigest.ReadString() + "withRSAandMGF1";
	}

	public void Init(bool forSigning, ICipherParameters parameters)
	{
		// A RandomPair supplies both the key parameters and the random source. Otherwise signing
		// gets a new random source, and verifying keeps whatever source was there before.
		if (parameters is RandomPair)
		{
			RandomPair pair = (RandomPair)parameters;
			parameters = pair.GetPrimaryRandom();
			random = pair.GetSecondaryRandom();
		}
		else if (forSigning)
		{
			random = new RandomSource2();
		}
		cipher.Configure(forSigning, parameters);
		// Accepts either a bare RSA key or a wrapper holding one; any other parameter type fails
		// the cast.
		RsaPublicKey key = ((!(parameters is RsaPublicKey2)) ? ((RsaPublicKey)parameters) : ((RsaPublicKey2)parameters).RsaParameters());
		// Example: if ahak returns 2048, emBits is 2047 and the block below is (2047 + 7) / 8 =
		// 256 bytes.
		emBits = key.GetModulus().ahak() - 1;
		// The block must fit hash, salt, the 0x01 separator and the trailer; with 32-byte hash and
		// salt, emBits must be at least 521.
		if (emBits < 8 * hashLength + 8 * saltLength + 9)
		{
			throw new System.ArgumentException("key too small for specified hash and salt lengths");
		}
		// Init must run before Buffer or VerifySignature, since those use block and emBits.
		block = new byte[(emBits + 7) / 8];
	}

	private void ClearBlock(byte[] data)
	{
		System.Array.Clear(data, 0, data.Length);
	}

	public void Update(byte input)
	{
		contentDigest1.WriteByte(input);
	}

	public void BlockUpdate(byte[] input, int offset, int length)
	{
		contentDigest1.WriteBytes(input, offset, length);
	}

	public void Close()
	{
		contentDigest1.Flush();
	}

	public byte[] Buffer()
	{
		// Writes the message digest right after the 8 zero bytes of mDash.
		contentDigest1.ReadBytes(mDash, mDash.Length - hashLength - saltLength);
		if (saltLength != 0)
		{
			// A zero salt length skips the random source, so signing then needs no randomness.
			random.NextBytes(salt);
			salt.CopyTo(mDash, mDash.Length - saltLength);
		}
		byte[] hash = new byte[hashLength];
		contentDigest2.WriteBytes(mDash, 0, mDash.Length);
		contentDigest2.ReadBytes(hash, 0);
		// Marks the end of the zero padding. With a 256-byte block and 32-byte hash and salt, the
		// 1 goes at index 190, the salt at 191 to 222, the hash at 223 to 254 and the trailer at
		// 255. The bytes before index 190 must be zero, which holds because the block starts out
		// zeroed and is cleared after each use.
		block[block.Length - saltLength - 1 - hashLength - 1] = 1;
		salt.CopyTo(block, block.Length - saltLength - hashLength - 1);
		// The mask covers everything before the hash, 223 bytes in the example, and is seeded with
		// the hash of mDash.
		byte[] mask = GenerateMask(hash, 0, hash.Length, block.Length - hashLength - 1);
		for (int i = 0; i != mask.Length; i++)
		{
			block[i] ^= mask[i];
		}
		// Clears the high bits beyond emBits; for 256 bytes and 2047 bits the shift is 1, so
		// block[0] is ANDed with 127.
		block[0] &= (byte)(255 >> block.Length * 8 - emBits);
		hash.CopyTo(block, block.Length - hashLength - 1);
		block[block.Length - 1] = trailer;
		// The block is cleared after encryption so the next call starts from zeros.
		byte[] result = cipher.FilterBytes(block, 0, block.Length);
		ClearBlock(block);
		return result;
	}

	public bool VerifySignature(byte[] signature)
	{
		contentDigest1.ReadBytes(mDash, mDash.Length - hashLength - saltLength);
		byte[] decrypted = cipher.FilterBytes(signature, 0, signature.Length);
		// The decrypted value may be shorter than the block, so it is right-aligned and the
		// leading bytes keep the zeros from the last clear.
		decrypted.CopyTo(block, block.Length - decrypted.Length);
		// Every failure path clears the block before returning false, keeping the zero-padding
		// rule for the next call.
		if (block[block.Length - 1] != trailer)
		{
			ClearBlock(block);
			return false;
		}
		// The mask is rebuilt from the hash stored just before the trailer, then undone with the
		// same XOR used in signing.
		byte[] mask = GenerateMask(block, block.Length - hashLength - 1, hashLength, block.Length - hashLength - 1);
		for (int i = 0; i != mask.Length; i++)
		{
			block[i] ^= mask[i];
		}
		block[0] &= (byte)(255 >> block.Length * 8 - emBits);
		// Every byte ahead of the separator must be zero; with the example sizes that is indices 0
		// to 189.
		for (int j = 0; j != block.Length - hashLength - saltLength - 2; j++)
		{
			if (block[j] != 0)
			{
				ClearBlock(block);
				return false;
			}
		}
		if (block[block.Length - hashLength - saltLength - 2] != 1)
		{
			ClearBlock(block);
			return false;
		}
		// The recovered salt is placed at the end of mDash, whose front already holds the 8 zeros
		// and the fresh message digest.
		System.Array.Copy(block, block.Length - saltLength - hashLength - 1, mDash, mDash.Length - saltLength, saltLength);
		contentDigest2.WriteBytes(mDash, 0, mDash.Length);
		contentDigest2.ReadBytes(mDash, mDash.Length - hashLength);
		int blockIndex = block.Length - hashLength - 1;
		// Compares the recomputed hash with the hash stored in the block, byte by byte, and stops
		// at the first difference.
		for (int k = mDash.Length - hashLength; k != mDash.Length; k++)
		{
			if ((block[blockIndex] ^ mDash[k]) != 0)
			{
				ClearBlock(mDash);
				ClearBlock(block);
				return false;
			}
			blockIndex++;
		}
		ClearBlock(mDash);
		ClearBlock(block);
		return true;
	}

	private void IntToOctets(int value, byte[] output)
	{
		// Big-endian: 258 becomes 0, 0, 1, 2.
		output[0] = (byte)((uint)value >> 24);
		output[1] = (byte)((uint)value >> 16);
		output[2] = (byte)((uint)value >> 8);
		output[3] = (byte)value;
	}

	private byte[] GenerateMask(byte[] seed, int offset, int length, int maskLength)
	{
		byte[] mask = new byte[maskLength];
		byte[] hashBuffer = new byte[mgfHashLength];
		byte[] counterBytes = new byte[4];
		int counter = 0;
		mgfDigest.Flush();
		// Each round hashes the seed plus a 4-byte counter. Example: a 223-byte mask with a
		// 32-byte hash uses counters 0 to 5 for 192 full bytes.
		for (; counter < maskLength / mgfHashLength; counter++)
		{
			IntToOctets(counter, counterBytes);
			mgfDigest.WriteBytes(seed, offset, length);
			mgfDigest.WriteBytes(counterBytes, 0, counterBytes.Length);
			mgfDigest.ReadBytes(hashBuffer, 0);
			hashBuffer.CopyTo(mask, counter * mgfHashLength);
		}
		// The tail then comes from counter 6, of which only the first 31 bytes are kept.
		if (counter * mgfHashLength < maskLength)
		{
			IntToOctets(counter, counterBytes);
			mgfDigest.WriteBytes(seed, offset, length);
			mgfDigest.WriteBytes(counterBytes, 0, counterBytes.Length);
			mgfDigest.ReadBytes(hashBuffer, 0);
			System.Array.Copy(hashBuffer, 0, mask, counter * mgfHashLength, mask.Length - counter * mgfHashLength);
		}
		return mask;
	}
}
internal abstract class ItemNameBuilder : CompositeNode4
{
	internal abstract double DefaultSize();

	internal abstract System.Collections.Generic.List<SettingsBase2> Entries();

	internal abstract void Entries(System.Collections.Generic.List<SettingsBase2> entries);

	/// <summary>
	/// Output follows the order of Entries, not of selectedIndices. Duplicate or out-of-range
	/// indices have no effect, and each name gets a trailing space; entries A, B, C with indices
	/// {2, 0} give "A C ".
	/// </summary>
	internal string BuildSelectedNames(int[] selectedIndices)
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		for (int i = 0; i < Entries().Count; i++)
		{
			if (ContainsIndex(selectedIndices, i))
			{
				stringBuilder.Append(Entries()[i].ItemName());
				stringBuilder.Append(' ');
			}
		}
		// Bell characters inside names are turned into spaces.
		return stringBuilder.ToString().Replace('\a', ' ');
	}

	internal string BuildSelectedLabels(int[] selectedIndices)
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		for (int i = 0; i < Entries().Count; i++)
		{
			if (ContainsIndex(selectedIndices, i))
			{
				// Same walk as BuildSelectedNames, but it joins each entry's Key instead of its
				// item name.
				stringBuilder.Append(Entries()[i].Key());
				stringBuilder.Append(' ');
			}
		}
		return stringBuilder.ToString().Replace('\a', ' ');
	}

	private static bool ContainsIndex(System.Collections.Generic.IEnumerable<int> indices, int index)
	{
		// Linear scan, so each call is proportional to the number of indices and the builders are
		// proportional to entries times indices.
		foreach (int item in indices)
		{
			if (item == index)
			{
				return true;
			}
		}
		return false;
	}
}
internal sealed class ToggleStateNames4 : EnumValueInterpreter3<int>
{
	/// <summary>
	/// Gives display names for the values 0, 1 and 2.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private static readonly System.Collections.Generic.Dictionary<int, string> ValueNames = new System.Collections.Generic.Dictionary<int, string>
	{
		{ 0, "Auto/On" },
		{ 1, "Enable/Off" },
		{ 2, "Disable" }
	};
}
internal sealed class VisioTextWatermarker : osf, IWatermarkApplier2<GalnoRas.Watermark.Watermarks.TextWatermark, GalnoRas.Watermark.Contents.Diagram.DiagramPage>, IWatermarkApplierBase
{
	public void ApplyTo(GalnoRas.Watermark.Watermark watermark, GalnoRas.Watermark.Contents.ContentPart part, SettingsCollection settings)
	{
		// Casts without checks, so a watermark or part of any other type throws
		// InvalidCastException.
		Apply((GalnoRas.Watermark.Watermarks.TextWatermark)watermark, (GalnoRas.Watermark.Contents.Diagram.DiagramPage)part, settings);
	}

	public void Apply(GalnoRas.Watermark.Watermarks.TextWatermark watermark, GalnoRas.Watermark.Contents.Diagram.DiagramPage page, SettingsCollection settings)
	{
		this.bzym(watermark, page, settings);
	}

	protected override void ApplyWatermarkCore(GalnoRas.Watermark.Watermark watermark, GalnoRas.Watermark.Contents.Diagram.DiagramPage page, SettingsCollection settings)
	{
		GalnoRas.Watermark.Watermarks.TextWatermark textWatermark = (GalnoRas.Watermark.Watermarks.TextWatermark)watermark;
		// Returns with nothing added when no diagram page can be found for this page and these
		// settings.
		Aspose.Diagram.Page diagramPage = osf.bzym(page, settings);
		if (diagramPage == null)
		{
			return;
		}
		Aspose.Diagram.Shape shape = new Aspose.Diagram.Shape();
		shape.Type = Aspose.Diagram.TypeValue.Shape;
		// The shape gets an ID from the page before being added to the page's shapes.
		shape.ID = osf.bzym(diagramPage);
		diagramPage.Shapes.Add(shape);
		// Metrics are computed against the page before the shape is configured, and later give the
		// scale factor and result size.
		TextWatermarkMetrics metrics = (TextWatermarkMetrics)textWatermark.BuildResult(new DiagramPageAdapter(page));
		osf.bzym(shape, textWatermark, page, settings, metrics);
		// The text run starts at character row 0, which matches the character row created with
		// index 0 below.
		shape.Text.Value.Add(new Aspose.Diagram.Cp(0));
		shape.Text.Value.Add(new Aspose.Diagram.Txt(textWatermark.Text));
		Aspose.Diagram.Char character = DiagramCharFactory.CreateChar(0, textWatermark.Font, textWatermark.ForegroundColor, page.GetContent2());
		shape.Chars.Add(character);
		// With auto sizing the character size keeps its default; otherwise the metric scale factor
		// is converted from points to inches.
		if (textWatermark.SizingType != GalnoRas.Watermark.Common.SizingType.Auto)
		{
			character.Size.Value = UnitConverter6.PointsToInches(metrics.GetScaleFactor());
		}
		character.ColorTrans.Value = textWatermark.InverseOpacity();
		shape.Paras.Add(new Aspose.Diagram.Para());
		Aspose.Diagram.Para para = shape.Paras[0];
		para.IX = 0;
		para.HorzAlign.Value = ToHorzAlignValue(textWatermark.TextAlignment);
		GalnoRas.Watermark.Watermarks.Color backgroundColor = textWatermark.BackgroundColor;
		// Without a background colour the fill is fully transparent (1.0); with one, the fill uses
		// the same inverse opacity as the text.
		if (!backgroundColor.Equals(GalnoRas.Watermark.Watermarks.Color.Empty))
		{
			shape.Fill.FillForegnd.Value = ColorConverter.ajnf(textWatermark.BackgroundColor);
			shape.Fill.FillForegndTrans.Value = textWatermark.InverseOpacity();
		}
		else
		{
			shape.Fill.FillForegndTrans.Value = 1.0;
		}
		shape.Line.LinePattern.Value = 0;
		// The geometry is a unit square in relative coordinates, traced from (0,0) through (1,0),
		// (1,1) and (0,1) back to (0,0), so it spans the whole shape.
		shape.Geoms.Add(new Aspose.Diagram.Geom());
		Aspose.Diagram.Geom geom = shape.Geoms[0];
		geom.IX = 0;
		Aspose.Diagram.RelMoveTo relMoveTo = new Aspose.Diagram.RelMoveTo();
		relMoveTo.IX = 1;
		relMoveTo.X.Value = 0.0;
		relMoveTo.Y.Value = 0.0;
		geom.CoordinateCol.Add(relMoveTo);
		Aspose.Diagram.RelLineTo relLineTo = new Aspose.Diagram.RelLineTo();
		relLineTo.IX = 2;
		relLineTo.X.Value = 1.0;
		relLineTo.Y.Value = 0.0;
		geom.CoordinateCol.Add(relLineTo);
		Aspose.Diagram.RelLineTo relLineTo2 = new Aspose.Diagram.RelLineTo();
		relLineTo2.IX = 3;
		relLineTo2.X.Value = 1.0;
		relLineTo2.Y.Value = 1.0;
		geom.CoordinateCol.Add(relLineTo2);
		Aspose.Diagram.RelLineTo relLineTo3 = new Aspose.Diagram.RelLineTo();
		relLineTo3.IX = 4;
		relLineTo3.X.Value = 0.0;
		relLineTo3.Y.Value = 1.0;
		geom.CoordinateCol.Add(relLineTo3);
		Aspose.Diagram.RelLineTo relLineTo4 = new Aspose.Diagram.RelLineTo();
		relLineTo4.IX = 5;
		relLineTo4.X.Value = 0.0;
		relLineTo4.Y.Value = 0.0;
		geom.CoordinateCol.Add(relLineTo4);
		// Positioning happens after the geometry is built, and the pin read next reflects it.
		osf.bzym(page, diagramPage, shape);
		double pinX = page.ToDisplayUnits(shape.XForm.PinX);
		double pinY = page.ToDisplayUnits(shape.XForm.PinY);
		// The result records the pin converted to display units and the size taken from the
		// metrics.
		textWatermark.GetResults().Add(WatermarkResultFactory.CreateWatermarkResult(textWatermark, page.GetPageLimit(), WatermarkAlignment.crzp, pinX, pinY, metrics.bnyf().aiqy(), metrics.bnyf().aiqx(), GalnoRas.Watermark.Watermarks.Results.WatermarkPosition.Default));
	}

	private static Aspose.Diagram.HorzAlignValue ToHorzAlignValue(GalnoRas.Watermark.Watermarks.TextAlignment textAlignment)
	{
		if (textAlignment == GalnoRas.Watermark.Watermarks.TextAlignment.Left)
		{
			return Aspose.Diagram.HorzAlignValue.Left;
		}
		if (textAlignment == GalnoRas.Watermark.Watermarks.TextAlignment.Center)
		{
			return Aspose.Diagram.HorzAlignValue.Center;
		}
		if (textAlignment == GalnoRas.Watermark.Watermarks.TextAlignment.Right)
		{
			return Aspose.Diagram.HorzAlignValue.Right;
		}
		if (textAlignment == GalnoRas.Watermark.Watermarks.TextAlignment.Justify)
		{
			return Aspose.Diagram.HorzAlignValue.Justify;
		}
		// Alignments other than the four listed are rejected.
		throw new System.ArgumentOutOfRangeException("textAlignment", textAlignment, null);
	}
}
internal sealed class CharacterMapWriter : hjf
{
	/// <summary>
	/// Maps codes 32 to 126 and 161 to 254 (skipping 240) to themselves, and the same codes plus
	/// 61440 to the same byte; 65 and 61505 both map to 65.
	/// </summary>
	internal static readonly IntDictionary CharMap;

	static CharacterMapWriter()
	{
		CharMap = new IntDictionary();
		for (int i = 32; i <= 126; i++)
		{
			CharMap.Add(i, i);
			CharMap.Add(i + 61440, i);
		}
		for (int j = 161; j <= 254; j++)
		{
			if (j != 240)
			{
				CharMap.Add(j, j);
				CharMap.Add(j + 61440, j);
			}
		}
	}

	public override void Apply(PdfWriter writer)
	{
	}

	public override void Remove(PdfWriter writer)
	{
		// Remove writes the opening angle bracket and Reset the closing one; WriteChar output
		// belongs between these calls.
		writer.caws("<");
	}

	public override void Reset(PdfWriter writer)
	{
		writer.caws(">");
	}

	public override void WriteChar(int position, int charCode, PdfWriter writer)
	{
		// Position is not used; each code is written as the hex characters of its mapped byte.
		writer.caws(new string(TextUtilities.ByteToHexChars(MapToByte(charCode))));
	}

	private static byte MapToByte(int charCode)
	{
		int mapped = CharMap[charCode];
		if (!IntDictionary.IsMissingValue(mapped))
		{
			return (byte)mapped;
		}
		// Codes missing from the map, such as 240 or 127, are written as byte 63.
		return 63;
	}
}
