/*
 * Models ID3v2 tag frames and a lyrics field as property bags. Each frame keeps its id, payload,
 * flags and text parts as named values through the inherited SetValue and GetValue, and builds its
 * payload bytes on demand through RenderBytes. The base frame returns its raw data from
 * RenderBytes. The text, URL and user-defined subclasses override it to lay out an optional
 * encoding byte, the encoded strings and, where two strings are joined, a terminator between them.
 * Flags are decoded from two raw bytes whose bit positions depend on the major version, and
 * SetFlags stores both the decoded object and those bytes. IsDifferentFrom compares id, runtime
 * type and, for TXXX and WXXX, description.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace GalnoRas.Metadata.Formats.Audio
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public partial class ID3V2TagFrame : GalnoRas.Metadata.Common.CustomPackage
	{
		/// <summary>
		/// Holds the decoded flags that the Flags property returns. It is set only by SetFlags, so
		/// Flags is null until SetFlags has been called.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ID3V2TagFrameFlags flags;
		/// <summary>
		/// Checks only that the id is non-null and exactly 4 characters long: "TIT2" passes and
		/// "TT2" throws. The characters themselves are not inspected here.
		/// </summary>
		internal ID3V2TagFrame(string frameId)
			: this()
		{
			if (frameId == null || frameId.Length != 4)
			{
				throw new System.ArgumentException(string.Format("The id must consist of {0} characters matching the pattern [A-Z0-9]", 4), "frameId");
			}
			SetId(frameId);
		}

		/// <summary>
		/// The chained constructor validates the id first. A null or zero-length payload then
		/// throws before any data is stored.
		/// </summary>
		public ID3V2TagFrame(string frameId, byte[] data)
			: this(frameId)
		{
			if (data == null || data.Length == 0)
			{
				throw new System.ArgumentException("Tag data must contain at least 1 byte", "data");
			}
			SetData(data);
		}

		public string Id
		{
			get
			{
				return GetValue("Id").ToClass<string>();
			}
		}

		internal void SetId(string id)
		{
			SetValue("Id", id);
		}

		public ID3V2TagFrameFlags Flags
		{
			get
			{
				return flags;
			}
		}

		public byte[] Data
		{
			get
			{
				return GetValue("Data").ToArray<byte>();
			}
		}

		/// <summary>
		/// Keeps the decoded object and its two raw bytes together, so the Flags property and the
		/// StatusFlags and FormatFlags values stay in step. Going through this method rather than
		/// setting the field directly keeps that pairing.
		/// </summary>
		internal void SetFlags(ID3V2TagFrameFlags frameFlags)
		{
			flags = frameFlags;
			SetValue("StatusFlags", frameFlags.GetStatusByte());
			SetValue("FormatFlags", frameFlags.GetFormatByte());
		}

		/// <summary>
		/// A plain frame renders its stored Data unchanged. Subclasses rebuild the payload from
		/// their typed values instead.
		/// </summary>
		internal virtual byte[] RenderBytes()
		{
			return Data;
		}

		internal void SetData(byte[] data)
		{
			SetValue("Data", data);
		}

		/// <summary>
		/// Returns true when other is null, has another id, or is of another runtime type. For
		/// example, two ID3V2TextFrame instances with id TIT2 are not different by this test.
		/// </summary>
		internal virtual bool IsDifferentFrom(ID3V2TagFrame other)
		{
			if (other == null || other.Id != Id)
			{
				return true;
			}
			return GetType() != other.GetType();
		}
	}

	/// <summary>
	/// Every value is set in the constructor through private setters, so callers can only read the
	/// flags.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public sealed class ID3V2TagFrameFlags : System.IEquatable<ID3V2TagFrameFlags>
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly int version;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool tagAlterPreservation;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool fileAlterPreservation;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool readOnly;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool compression;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool encryption;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool groupingIdentity;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool unsynchronisation;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool dataLengthIndicator;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private byte statusByte;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private byte formatByte;
		/// <summary>
		/// Copies both raw bytes first, then decodes bits by version. flagBytes needs at least two
		/// entries. Version 3 never sets Unsynchronisation or DataLengthIndicator. Any version
		/// other than 3 or 4 keeps the raw bytes but leaves every boolean false.
		/// </summary>
		internal ID3V2TagFrameFlags(byte[] flagBytes, int majorVersion, BinaryCodec codec)
		{
			version = majorVersion;
			SetStatusByte(flagBytes[0]);
			SetFormatByte(flagBytes[1]);
			if (majorVersion == 3)
			{
				SetTagAlterPreservation(codec.GetBit(GetStatusByte(), 8));
				SetFileAlterPreservation(codec.GetBit(GetStatusByte(), 7));
				SetReadOnly(codec.GetBit(GetStatusByte(), 6));
				SetCompression(codec.GetBit(GetFormatByte(), 8));
				SetEncryption(codec.GetBit(GetFormatByte(), 7));
				SetGroupingIdentity(codec.GetBit(GetFormatByte(), 6));
				return;
			}
			if (majorVersion == 4)
			{
				SetTagAlterPreservation(codec.GetBit(GetStatusByte(), 7));
				SetFileAlterPreservation(codec.GetBit(GetStatusByte(), 6));
				SetReadOnly(codec.GetBit(GetStatusByte(), 5));
				SetGroupingIdentity(codec.GetBit(GetFormatByte(), 7));
				SetCompression(codec.GetBit(GetFormatByte(), 4));
				SetEncryption(codec.GetBit(GetFormatByte(), 3));
				SetUnsynchronisation(codec.GetBit(GetFormatByte(), 2));
				SetDataLengthIndicator(codec.GetBit(GetFormatByte(), 1));
			}
		}

		public bool TagAlterPreservation
		{
			get
			{
				return tagAlterPreservation;
			}
		}

		private void SetTagAlterPreservation(bool value)
		{
			tagAlterPreservation = value;
		}

		public bool FileAlterPreservation
		{
			get
			{
				return fileAlterPreservation;
			}
		}

		private void SetFileAlterPreservation(bool value)
		{
			fileAlterPreservation = value;
		}

		public bool ReadOnly
		{
			get
			{
				return readOnly;
			}
		}

		private void SetReadOnly(bool value)
		{
			readOnly = value;
		}

		public bool Compression
		{
			get
			{
				return compression;
			}
		}

		private void SetCompression(bool value)
		{
			compression = value;
		}

		public bool Encryption
		{
			get
			{
				return encryption;
			}
		}

		private void SetEncryption(bool value)
		{
			encryption = value;
		}

		public bool GroupingIdentity
		{
			get
			{
				return groupingIdentity;
			}
		}

		private void SetGroupingIdentity(bool value)
		{
			groupingIdentity = value;
		}

		public bool Unsynchronisation
		{
			get
			{
				return unsynchronisation;
			}
		}

		private void SetUnsynchronisation(bool value)
		{
			unsynchronisation = value;
		}

		public bool DataLengthIndicator
		{
			get
			{
				return dataLengthIndicator;
			}
		}

		private void SetDataLengthIndicator(bool value)
		{
			dataLengthIndicator = value;
		}

		internal byte GetStatusByte()
		{
			return statusByte;
		}

		private void SetStatusByte(byte value)
		{
			statusByte = value;
		}

		internal byte GetFormatByte()
		{
			return formatByte;
		}

		private void SetFormatByte(byte value)
		{
			formatByte = value;
		}

		/// <summary>
		/// Compares the version and the two raw bytes, not the decoded booleans. Flags built from
		/// identical bytes under versions 3 and 4 are therefore unequal.
		/// </summary>
		public bool Equals(ID3V2TagFrameFlags other)
		{
			if (other == null)
			{
				return false;
			}
			if ((object)this == (object)other)
			{
				return true;
			}
			return version == other.version && GetStatusByte() == other.GetStatusByte() && GetFormatByte() == other.GetFormatByte();
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as ID3V2TagFrameFlags);
		}

		/// <summary>
		/// Mixes the version and both bytes with multiplier 397 and XOR. These are exactly the
		/// fields Equals compares, so equal flags always produce equal hashes.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = version.GetHashCode() * 397;
			hash = (hash ^ GetStatusByte().GetHashCode()) * 397;
			return hash ^ GetFormatByte().GetHashCode();
		}
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	public class ID3V2TextFrame : ID3V2TagFrame
	{
		/// <summary>
		/// The base constructor has already checked the id length. IsTextFrame then rejects any id
		/// not classified as a text frame, so TXXX must go through ID3V2UserDefinedFrame.
		/// </summary>
		public ID3V2TextFrame(string id, ID3V2EncodingType encoding, string value)
			: base(id)
		{
			if (!FrameIdClassifier.IsTextFrame(id))
			{
				throw new System.ArgumentException("Text frame id must begin with 'T'. 'TXXX' frame is not supported by this class");
			}
			SetId(id);
			SetText(encoding, value);
		}

		/// <summary>
		/// Sets no id itself and only stores the encoding and text.
		/// </summary>
		internal ID3V2TextFrame(ID3V2EncodingType encoding, string value)
		{
			SetText(encoding, value);
		}

		public ID3V2EncodingType TextEncoding
		{
			get
			{
				// The encoding is stored as an int and narrowed through byte back to the enum,
				// mirroring how SetText stores it.
				return (ID3V2EncodingType)(byte)GetValue("TextEncoding").ToStruct<int>(0);
			}
		}

		public string Text
		{
			get
			{
				return GetValue("TextValue").ToClass<string>();
			}
		}

		/// <summary>
		/// The payload is one encoding byte followed by the encoded text. No terminator is appended
		/// after the text here.
		/// </summary>
		internal override byte[] RenderBytes()
		{
			System.Collections.Generic.List<byte> bytes = new System.Collections.Generic.List<byte>();
			bytes.Add((byte)TextEncoding);
			bytes.AddRange(Id3TextCodec.EncodeText(Text, TextEncoding));
			return bytes.ToArray();
		}

		private void SetText(ID3V2EncodingType encoding, string value)
		{
			// The encoding is cast through byte to int before storing, matching the narrowing that
			// TextEncoding applies when reading it back.
			SetValue("TextEncoding", (int)(byte)encoding);
			SetValue("TextValue", value);
		}
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	public sealed class ID3V2UrlLinkFrame : ID3V2TagFrame
	{
		public ID3V2UrlLinkFrame(string id, string url)
			: base(id)
		{
			if (!FrameIdClassifier.IsUrlFrame(id))
			{
				throw new System.ArgumentException("URL link frame id must begin with 'W'. 'WXXX' frame is not supported by this class");
			}
			SetUrl(url);
		}

		internal ID3V2UrlLinkFrame(string url)
		{
			SetUrl(url);
		}

		public string Url
		{
			get
			{
				return GetValue("UrlValue").ToClass<string>();
			}
		}

		/// <summary>
		/// Has no leading encoding byte. The URL is always encoded as ISO-8859-1.
		/// </summary>
		internal override byte[] RenderBytes()
		{
			System.Collections.Generic.List<byte> bytes = new System.Collections.Generic.List<byte>();
			bytes.AddRange(Id3TextCodec.EncodeText(Url, ID3V2EncodingType.Iso88591));
			return bytes.ToArray();
		}

		private void SetUrl(string url)
		{
			SetValue("UrlValue", url);
		}
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	public sealed class ID3V2UserDefinedFrame : ID3V2TagFrame
	{
		public ID3V2UserDefinedFrame(ID3V2EncodingType encoding, string description, string value)
			: base("TXXX")
		{
			SetValue("TxxxEncoding", (int)(byte)encoding);
			SetValue("TxxxDescription", description);
			SetValue("TxxxValue", value);
		}

		public ID3V2EncodingType Encoding
		{
			get
			{
				return (ID3V2EncodingType)(byte)GetValue("TxxxEncoding").ToStruct<int>(0);
			}
		}

		public string Description
		{
			get
			{
				return GetValue("TxxxDescription").ToClass<string>();
			}
		}

		public string Value
		{
			get
			{
				return GetValue("TxxxValue").ToClass<string>();
			}
		}

		/// <summary>
		/// The layout is encoding byte, description, the bytes from GetTerminatorSize for that
		/// encoding, then the value in the same encoding. The middle bytes mark where the
		/// description ends and the value begins.
		/// </summary>
		internal override byte[] RenderBytes()
		{
			System.Collections.Generic.List<byte> bytes = new System.Collections.Generic.List<byte>();
			bytes.Add((byte)Encoding);
			bytes.AddRange(Id3TextCodec.EncodeText(Description, Encoding));
			bytes.AddRange(Id3TextCodec.GetTerminatorSize(Encoding));
			bytes.AddRange(Id3TextCodec.EncodeText(Value, Encoding));
			return bytes.ToArray();
		}

		/// <summary>
		/// Two TXXX frames are treated as the same only when their descriptions also match. The
		/// cast cannot fail because the base check has already confirmed that both objects have the
		/// same runtime type.
		/// </summary>
		internal override bool IsDifferentFrom(ID3V2TagFrame other)
		{
			if (!base.IsDifferentFrom(other))
			{
				ID3V2UserDefinedFrame frame = (ID3V2UserDefinedFrame)other;
				return Description != frame.Description;
			}
			return true;
		}
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	public sealed class ID3V2UserDefinedUrlLinkFrame : ID3V2TagFrame
	{
		public ID3V2UserDefinedUrlLinkFrame(ID3V2EncodingType encoding, string description, string url)
			: base("WXXX")
		{
			SetValue("WxxxEncoding", (int)(byte)encoding);
			SetValue("WxxxDescription", description);
			SetValue("WxxxUrl", url);
		}

		public ID3V2EncodingType Encoding
		{
			get
			{
				return (ID3V2EncodingType)(byte)GetValue("WxxxEncoding").ToStruct<int>(0);
			}
		}

		public string Description
		{
			get
			{
				return GetValue("WxxxDescription").ToClass<string>();
			}
		}

		public string Url
		{
			get
			{
				return GetValue("WxxxUrl").ToClass<string>();
			}
		}

		/// <summary>
		/// Follows the TXXX layout, except that the URL is always ISO-8859-1 while the description
		/// uses the chosen encoding.
		/// </summary>
		internal override byte[] RenderBytes()
		{
			System.Collections.Generic.List<byte> bytes = new System.Collections.Generic.List<byte>();
			bytes.Add((byte)Encoding);
			bytes.AddRange(Id3TextCodec.EncodeText(Description, Encoding));
			bytes.AddRange(Id3TextCodec.GetTerminatorSize(Encoding));
			bytes.AddRange(Id3TextCodec.EncodeText(Url, ID3V2EncodingType.Iso88591));
			return bytes.ToArray();
		}

		/// <summary>
		/// As with TXXX, two WXXX frames match only when both the type check and the description
		/// agree.
		/// </summary>
		internal override bool IsDifferentFrom(ID3V2TagFrame other)
		{
			if (!base.IsDifferentFrom(other))
			{
				ID3V2UserDefinedUrlLinkFrame frame = (ID3V2UserDefinedUrlLinkFrame)other;
				return Description != frame.Description;
			}
			return true;
		}
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	public sealed class LyricsField : GalnoRas.Metadata.Common.MetadataProperty
	{
		/// <summary>
		/// The base constructor runs before these checks, so the property is built before
		/// validation can throw. The id must be exactly 3 characters. Data may be empty but must
		/// not exceed 99999 characters, the most that the five-digit Size can express.
		/// </summary>
		public LyricsField(string id, string data)
			: base(id, new GalnoRas.Metadata.Common.PropertyValue(data))
		{
			Guard.ThrowIfNullOrEmpty(id, "id");
			if (id.Length != 3)
			{
				throw new System.ArgumentOutOfRangeException("id", string.Format("The field id must be {0} characters long", 3));
			}
			Guard.ThrowIfNull(data, "data");
			if (data.Length > 99999)
			{
				throw new System.ArgumentOutOfRangeException("data", string.Format("The data length must not exceed {0} characters", 99999));
			}
		}

		public string ID
		{
			get
			{
				return Name;
			}
		}

		/// <summary>
		/// Returns the data length zero-padded to five digits. For example, 42 characters of data
		/// gives "00042".
		/// </summary>
		public string Size
		{
			get
			{
				return Data.Length.ToString(string.Format("D{0}", 5));
			}
		}

		public string Data
		{
			get
			{
				return Value.ToString();
			}
		}

		/// <summary>
		/// The 8 is the 3-character id plus the 5-digit size. For example, 42 characters of data
		/// gives a total of 50.
		/// </summary>
		internal int GetTotalSize()
		{
			return 8 + Data.Length;
		}
	}
}
