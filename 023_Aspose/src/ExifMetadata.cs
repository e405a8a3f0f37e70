/*
 * Exposes image, EXIF and GPS metadata as typed properties, most of which read or write one
 * numbered tag through the inherited item-store helpers (GetString, SetUShort, GetObjectValue and
 * similar) and return a default when the tag is absent. Entries can be given as one combined
 * array, as three group arrays, by copying another instance, or by parsing raw TIFF bytes. The
 * maker-note tag is handled apart: assigning its raw bytes marks it for reparsing, and the parsed
 * entries, together with the Make string, feed the lazily built Subgroups list. Serialize turns
 * the three groups back into a TIFF-style byte stream and appends the thumbnail, when one is set,
 * with its own directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

[ArrayLayout(ClassKind.Reference)]
internal class ExifMetadata : ProtectedItemStore, Source
{
	/// <summary>
	/// Set by the MakerNoteRaw setter and cleared once GetParsedMakerNoteEntries has reparsed the
	/// raw bytes.
	/// </summary>
	[Length]
	private bool makerNoteDirty;
	/// <summary>
	/// Cached result of the last maker-note parse; it is only replaced when a parse runs on
	/// non-null raw bytes.
	/// </summary>
	[Length]
	private Chunk[] makerNoteEntries;
	/// <summary>
	/// Built by LoadSubgroups from the maker-note entries and the Make string; null until such a
	/// parse has run.
	/// </summary>
	[Length]
	private Subgroup[] subgroups;
	/// <summary>
	/// Made false whenever the maker note changes, so the next Subgroups read rebuilds the list.
	/// </summary>
	private bool subgroupsLoaded;
	[Length]
	private ColorSpace3 thumbnail;
	private bool isFlagged;

	[ConstructorMarker]
	public ExifMetadata()
	{
	}

	public ExifMetadata(Chunk[] entries)
	{
		AllEntries = entries;
	}

	public ExifMetadata(Chunk[] imageEntries, Chunk[] exifEntries, Chunk[] gpsEntries)
	{
		ImageEntries = imageEntries;
		ExifEntries = exifEntries;
		GpsEntries = gpsEntries;
	}

	/// <summary>
	/// Each non-empty group of other is rebuilt from the Clone() of each of its entries, while
	/// empty or null groups stay unset. The thumbnail is the same instance as other's, so assigning
	/// Thumbnail on either object disposes the image both hold. Maker-note cache and subgroup state
	/// start fresh.
	/// </summary>
	public ExifMetadata(ExifMetadata other)
	{
		Thumbnail = other.Thumbnail;
		if (other.ImageEntries is { Length: > 0 })
		{
			ImageEntries = Array.ConvertAll(other.ImageEntries, item => item.Clone());
		}

		if (other.ExifEntries is { Length: > 0 })
		{
			ExifEntries = Array.ConvertAll(other.ExifEntries, item => item.Clone());
		}

		if (other.GpsEntries is { Length: > 0 })
		{
			GpsEntries = Array.ConvertAll(other.GpsEntries, item => item.Clone());
		}
	}

	/// <summary>
	/// Parses the bytes with TiffReader.ReadTiff and hands the result to the single-array
	/// constructor, so parsed entries arrive through AllEntries.
	/// </summary>
	public ExifMetadata(byte[] data) : this(TiffReader.ReadTiff(data))
	{
	}

	public virtual string DateTimeText
	{
		get => GetString(306);
		set => SetString(306, value, -1);
	}

	[Length]
	public bool IsFlagged
	{
		get => isFlagged;
		set => isFlagged = value;
	}

	public string Make
	{
		get => GetString(271);
		set => SetString(271, value, -1);
	}

	public UIntPair2 ApertureValue
	{
		get => GetObjectValue(37378);
		set => SetObjectValue(37378, value, -1);
	}

	public string BodySerialNumber
	{
		get => GetString(42033);
		set => SetString(42033, value, -1);
	}

	public Rational BrightnessValue
	{
		get => GetStructValue(37379);
		set => SetStructValue(37379, value, -1);
	}

	public byte[] CfaPattern
	{
		get => GetBlob(41730);
		set => SetBlob(41730, value, -1);
	}

	public string CameraOwnerName
	{
		get => GetString(42032);
		set => SetString(42032, value, -1);
	}

	public ExifColorSpace ColorSpace
	{
		// A missing tag reads as 1 here, while most other enum-typed properties in this class
		// default to 0.
		get => (ExifColorSpace)GetUShort(40961, 1);
		set => SetUShort(40961, (ushort)value, -1);
	}

	public byte[] ComponentsConfiguration
	{
		get
		{
			// Casts the stored value directly, so a missing tag reads as null and a value that is
			// not a byte array makes the cast throw.
			Chunk item = GetItem(37121);
			if (item != null)
			{
				return (byte[])item.GetValue();
			}
			return null;
		}
		set => SetByteArray(37121, value, -1);
	}

	public UIntPair2 CompressedBitsPerPixel
	{
		get => GetObjectValue(37122);
		set => SetObjectValue(37122, value, -1);
	}

	public ExifContrast Contrast
	{
		get => (ExifContrast)GetUShort(41992, 0);
		set => SetUShort(41992, (ushort)value, -1);
	}

	public ExifCustomRendered CustomRendered
	{
		get => (ExifCustomRendered)GetUShort(41985, 0);
		set => SetUShort(41985, (ushort)value, -1);
	}

	public string DateTimeDigitized
	{
		get => GetString(36868);
		set => SetString(36868, value, -1);
	}

	public string DateTimeOriginal
	{
		get => GetString(36867);
		set => SetString(36867, value, -1);
	}

	public byte[] DeviceSettingDescription
	{
		get => GetBlob(41995);
		set => SetBlob(41995, value, -1);
	}

	public UIntPair2 DigitalZoomRatio
	{
		get => GetObjectValue(41988);
		set => SetObjectValue(41988, value, -1);
	}

	public byte[] ExifVersion
	{
		get => GetBlob(36864);
		set => SetBlob(36864, value, -1);
	}

	public Rational ExposureBiasValue
	{
		get => GetStructValue(37380);
		set => SetStructValue(37380, value, -1);
	}

	public UIntPair2 ExposureIndex
	{
		get => GetObjectValue(41493);
		set => SetObjectValue(41493, value, -1);
	}

	public ExifExposureMode ExposureMode
	{
		get => (ExifExposureMode)GetUShort(41986, 0);
		set => SetUShort(41986, (ushort)value, -1);
	}

	public ExifExposureProgram ExposureProgram
	{
		get => (ExifExposureProgram)GetUShort(34850, 0);
		set => SetUShort(34850, (ushort)value, -1);
	}

	public UIntPair2 ExposureTime
	{
		get => GetObjectValue(33434);
		set => SetObjectValue(33434, value, -1);
	}

	public UIntPair2 FNumber
	{
		get => GetObjectValue(33437);
		set => SetObjectValue(33437, value, -1);
	}

	public ExifFileSource FileSource
	{
		get
		{
			// The tag holds a byte blob of which only the first byte is used; a missing or empty
			// blob reads as 0.
			byte[] raw = GetBlob(41728);
			byte value = 0;
			if (raw != null && raw.Length != 0)
			{
				value = raw[0];
			}
			return (ExifFileSource)value;
		}
		// Stores the enum as a one-byte blob, the form the getter reads back.
		set => SetBlob(41728, new byte[] { (byte)value }, -1);
	}

	public ExifFlash Flash
	{
		get => (ExifFlash)GetUShort(37385, 0);
		set => SetUShort(37385, (ushort)value, -1);
	}

	public UIntPair2 FlashEnergy
	{
		get => GetObjectValue(41483);
		set => SetObjectValue(41483, value, -1);
	}

	public byte[] FlashpixVersion
	{
		get => GetBlob(40960);
		set => SetBlob(40960, value, -1);
	}

	public UIntPair2 FocalLength
	{
		get => GetObjectValue(37386);
		set => SetObjectValue(37386, value, -1);
	}

	public ushort FocalLengthIn35mmFilm
	{
		get => GetUShort(41989, 0);
		set => SetUShort(41989, value, -1);
	}

	public ExifResolutionUnit FocalPlaneResolutionUnit
	{
		get => (ExifResolutionUnit)GetUShort(41488, 0);
		set => SetUShort(41488, (ushort)value, -1);
	}

	public UIntPair2 FocalPlaneXResolution
	{
		get => GetObjectValue(41486);
		set => SetObjectValue(41486, value, -1);
	}

	public UIntPair2 FocalPlaneYResolution
	{
		get => GetObjectValue(41487);
		set => SetObjectValue(41487, value, -1);
	}

	public UIntPair2 GpsAltitude
	{
		get => GetObjectValue(6);
		set => SetObjectValue(6, value, -1);
	}

	public ExifGpsAltitudeRef GpsAltitudeRef
	{
		get
		{
			// Same first-byte rule as FileSource, but through GetByteArray and SetByteArray
			// instead of the blob helpers.
			byte[] raw = GetByteArray(5);
			byte value = 0;
			if (raw != null && raw.Length != 0)
			{
				value = raw[0];
			}
			return (ExifGpsAltitudeRef)value;
		}
		set => SetByteArray(5, new byte[] { (byte)value }, -1);
	}

	public byte[] GpsAreaInformation
	{
		get => GetBlob(28);
		set => SetBlob(28, value, -1);
	}

	public UIntPair2 GpsDop
	{
		get => GetObjectValue(11);
		set => SetObjectValue(11, value, -1);
	}

	public UIntPair2 GpsDestBearing
	{
		get => GetObjectValue(24);
		set => SetObjectValue(24, value, -1);
	}

	public string GpsDestBearingRef
	{
		get => GetString(23);
		set => SetString(23, value, -1);
	}

	public UIntPair2 GpsDestDistance
	{
		get => GetObjectValue(26);
		set => SetObjectValue(26, value, -1);
	}

	public string GpsDestDistanceRef
	{
		get => GetString(25);
		set => SetString(25, value, -1);
	}

	public UIntPair2[] GpsDestLatitude
	{
		get => GetObjectArray(20);
		set => SetObjectArray(20, value, -1);
	}

	public string GpsDestLatitudeRef
	{
		get => GetString(19);
		set => SetString(19, value, -1);
	}

	public UIntPair2[] GpsDestLongitude
	{
		get => GetObjectArray(22);
		set => SetObjectArray(22, value, -1);
	}

	public string GpsDestLongitudeRef
	{
		get => GetString(21);
		set => SetString(21, value, -1);
	}

	public ushort GpsDifferential
	{
		get => GetUShort(30, 0);
		set => SetUShort(30, value, -1);
	}

	public UIntPair2 GpsImgDirection
	{
		get => GetObjectValue(17);
		set => SetObjectValue(17, value, -1);
	}

	public string GpsImgDirectionRef
	{
		get => GetString(16);
		set => SetString(16, value, -1);
	}

	public string GpsDateStamp
	{
		get => GetString(29);
		set => SetString(29, value, -1);
	}

	public UIntPair2[] GpsLatitude
	{
		get => GetObjectArray(2);
		set => SetObjectArray(2, value, -1);
	}

	public string GpsLatitudeRef
	{
		get => GetString(1);
		set => SetString(1, value, -1);
	}

	public UIntPair2[] GpsLongitude
	{
		get => GetObjectArray(4);
		set => SetObjectArray(4, value, -1);
	}

	public string GpsLongitudeRef
	{
		get => GetString(3);
		set => SetString(3, value, -1);
	}

	public string GpsMapDatum
	{
		get => GetString(18);
		set => SetString(18, value, -1);
	}

	public string GpsMeasureMode
	{
		get => GetString(10);
		set => SetString(10, value, -1);
	}

	public byte[] GpsProcessingMethod
	{
		get => GetBlob(27);
		set => SetBlob(27, value, -1);
	}

	public string GpsSatellites
	{
		get => GetString(8);
		set => SetString(8, value, -1);
	}

	public UIntPair2 GpsSpeed
	{
		get => GetObjectValue(13);
		set => SetObjectValue(13, value, -1);
	}

	public string GpsSpeedRef
	{
		get => GetString(12);
		set => SetString(12, value, -1);
	}

	public string GpsStatus
	{
		get => GetString(9);
		set => SetString(9, value, -1);
	}

	public UIntPair2[] GpsTimestamp
	{
		get => GetObjectArray(7);
		set => SetObjectArray(7, value, -1);
	}

	public string GpsTrack
	{
		get => GetString(15);
		set => SetString(15, value, -1);
	}

	public string GpsTrackRef
	{
		get => GetString(14);
		set => SetString(14, value, -1);
	}

	public byte[] GpsVersionId
	{
		get => GetByteArray(0);
		set => SetByteArray(0, value, -1);
	}

	public ExifGainControl GainControl
	{
		get => (ExifGainControl)GetUShort(41991, 0);
		set => SetUShort(41991, (ushort)value, -1);
	}

	public UIntPair2 Gamma
	{
		get => GetObjectValue(42240);
		set => SetObjectValue(42240, value, -1);
	}

	public uint IsoSpeed
	{
		get => GetUInt(34867, 0u);
		// Calls base.SetUInt directly, not the hiding SetUInt of this class that picks a short or
		// long entry by size.
		set => base.SetUInt(34867, value, -1);
	}

	public uint PhotographicSensitivity
	{
		// Shares its tag with IsoSpeedRatings; this property reads the tag as a 16-bit value.
		get => GetUShort(34855, 0);
		set => SetUShort(34855, (ushort)value, -1);
	}

	public uint IsoSpeedLatitudeYyy
	{
		get => GetUInt(34868, 0u);
		set => base.SetUInt(34868, value, -1);
	}

	public uint IsoSpeedLatitudeZzz
	{
		get => GetUInt(34869, 0u);
		set => base.SetUInt(34869, value, -1);
	}

	public uint IsoSpeedRatings
	{
		get => GetUInt(34855, 0u);
		set => base.SetUInt(34855, (ushort)value, -1);
	}

	public string ImageUniqueId
	{
		get => GetString(42016);
		set => SetString(42016, value, -1);
	}

	public string LensMake
	{
		get => GetString(42035);
		set => SetString(42035, value, -1);
	}

	public string LensModel
	{
		get => GetString(42036);
		set => SetString(42036, value, -1);
	}

	public string LensSerialNumber
	{
		get => GetString(42037);
		set => SetString(42037, value, -1);
	}

	public UIntPair2[] LensSpecification
	{
		get => GetObjectArray(42034);
		set => SetObjectArray(42034, value, -1);
	}

	public ExifLightSource LightSource
	{
		get => (ExifLightSource)GetUShort(37384, 0);
		set => SetUShort(37384, (ushort)value, -1);
	}

	public Chunk[] Entries
	{
		// Prefers entries parsed from bytes assigned to MakerNoteRaw; when there are none, falls
		// back to the entries of a NestedEntriesTag stored under the maker-note tag, and otherwise
		// gives null.
		get => GetParsedMakerNoteEntries() ?? GetNestedMakerNoteEntries();
	}

	public byte[] MakerNoteRaw
	{
		get => GetBlob(37500);
		set
		{
			// Marks the maker note for reparsing and invalidates Subgroups, so both are rebuilt
			// from the new bytes on the next read.
			SetBlob(37500, value, -1);
			makerNoteDirty = true;
			subgroupsLoaded = false;
		}
	}

	public Subgroup[] Subgroups
	{
		get
		{
			// The flag is set only after LoadSubgroups returns, because reading Entries inside it
			// can reparse the maker note and reset the flag to false.
			if (!subgroupsLoaded)
			{
				LoadSubgroups();
				subgroupsLoaded = true;
			}
			return subgroups;
		}
	}

	public UIntPair2 MaxApertureValue
	{
		get => GetObjectValue(37381);
		set => SetObjectValue(37381, value, -1);
	}

	public ExifMeteringMode MeteringMode
	{
		get => (ExifMeteringMode)GetUShort(37383, 0);
		set => SetUShort(37383, (ushort)value, -1);
	}

	public byte[] Oecf
	{
		get => GetBlob(34856);
		set => SetBlob(34856, value, -1);
	}

	public virtual Orientation Orientation
	{
		get => (Orientation)GetUShort(274, 1);
		set
		{
			// Values 0 and 1 remove the tag instead of storing it, and the getter's default turns
			// the missing tag back into 1; setting 0 therefore also reads back as 1.
			if ((ushort)value <= 1)
			{
				RemoveTag(274);
				return;
			}
			SetUShort(274, (ushort)value, -1);
		}
	}

	public uint PixelXDimension
	{
		// ReadUIntTag and the hiding SetUInt together let the value round-trip whether it was
		// stored as a short or a long entry.
		get => ReadUIntTag(40962);
		set => SetUInt(40962, value, -1);
	}

	public uint PixelYDimension
	{
		get => ReadUIntTag(40963);
		set => SetUInt(40963, value, -1);
	}

	public Chunk[] AllEntries
	{
		get => GetItemsByKind(-1);
		set => SetItemsByKind(-1, value);
	}

	public uint RecommendedExposureIndex
	{
		get => GetUInt(34866, 0u);
		set => base.SetUInt(34866, (ushort)value, -1);
	}

	public string RelatedSoundFile
	{
		get => GetString(40964);
		set => SetString(40964, value, -1);
	}

	public ExifSaturation Saturation
	{
		get => (ExifSaturation)GetUShort(41993, 0);
		set => SetUShort(41993, (ushort)value, -1);
	}

	public ExifSceneCaptureType SceneCaptureType
	{
		get => (ExifSceneCaptureType)GetUShort(41990, 0);
		set => SetUShort(41990, (ushort)value, -1);
	}

	public byte SceneType
	{
		get
		{
			byte[] raw = GetBlob(41729);
			byte value = 0;
			if (raw != null && raw.Length != 0)
			{
				value = raw[0];
			}
			return value;
		}
		set => SetBlob(41729, new byte[] { value }, -1);
	}

	public ExifSensingMethod SensingMethod
	{
		get => (ExifSensingMethod)GetUShort(41495, 0);
		set => SetUShort(41495, (ushort)value, -1);
	}

	public ushort SensitivityType
	{
		get => GetUShort(34864, 0);
		set => SetUShort(34864, value, -1);
	}

	public ushort Sharpness
	{
		get => GetUShort(41994, 0);
		set => SetUShort(41994, value, -1);
	}

	public Rational ShutterSpeedValue
	{
		get => GetStructValue(37377);
		set => SetStructValue(37377, value, -1);
	}

	public byte[] SpatialFrequencyResponse
	{
		get => GetBlob(41484);
		set => SetBlob(41484, value, -1);
	}

	public string SpectralSensitivity
	{
		get => GetString(34852);
		set => SetString(34852, value, -1);
	}

	public uint StandardOutputSensitivity
	{
		get => GetUInt(34865, 0u);
		set => base.SetUInt(34865, (ushort)value, -1);
	}

	public ushort[] SubjectArea
	{
		get => GetUShortArray(37396);
		set => SetUShortArray(37396, value, -1);
	}

	public UIntPair2 SubjectDistance
	{
		get => GetObjectValue(37382);
		set => SetObjectValue(37382, value, -1);
	}

	public ExifSubjectDistanceRange SubjectDistanceRange
	{
		get => (ExifSubjectDistanceRange)GetUShort(41996, 0);
		set => SetUShort(41996, (ushort)value, -1);
	}

	public ushort[] SubjectLocation
	{
		get => GetUShortArray(41492);
		set => SetUShortArray(41492, value, -1);
	}

	public string SubsecTime
	{
		get => GetString(37520);
		set => SetString(37520, value, -1);
	}

	public string SubsecTimeDigitized
	{
		get => GetString(37522);
		set => SetString(37522, value, -1);
	}

	public string SubsecTimeOriginal
	{
		get => GetString(37521);
		set => SetString(37521, value, -1);
	}

	public string UserComment
	{
		get
		{
			Chunk item = GetItem(37510);
			string result = null;
			// Only a RawBytesTag is decoded; any other entry type, or no entry, gives null. ASCII
			// decoding maps bytes above 127 to '?'.
			if (item is RawBytesTag raw)
			{
				byte[] data = raw.Data;
				result = Encoding.ASCII.GetString(data, 0, data.Length);
			}
			return result;
		}
		set
		{
			// null is rejected rather than clearing the tag; non-ASCII characters are encoded as
			// '?' before the bytes are stored as a blob.
			if (value == null)
			{
				throw new ArgumentNullException(ResourceCache.Lookup(596717521));
			}
			byte[] data = Encoding.ASCII.GetBytes(value.ToCharArray(), 0, value.Length);
			SetBlob(37510, data, -1);
		}
	}

	public ExifWhiteBalance WhiteBalance
	{
		get => (ExifWhiteBalance)GetUShort(41987, 0);
		set => SetUShort(41987, (ushort)value, -1);
	}

	public UIntPair2[] WhitePoint
	{
		get => GetObjectArray(318);
		set => SetObjectArray(318, value, -1);
	}

	public Chunk[] ImageEntries
	{
		get => GetItemsByKind(0);
		set => SetItemsByKind(0, value);
	}

	public Chunk[] ExifEntries
	{
		get => GetItemsByKind(1);
		set => SetItemsByKind(1, value);
	}

	public Chunk[] GpsEntries
	{
		get => GetItemsByKind(2);
		set => SetItemsByKind(2, value);
	}

	public ColorSpace3 Thumbnail
	{
		get => thumbnail;
		set
		{
			// Disposes the previous thumbnail before replacing it, so a caller must not go on
			// using an image after assigning another one here.
			thumbnail?.Dispose();
			thumbnail = value;
		}
	}

	public int XResolution
	{
		// The stored rational is converted to double and truncated toward zero, so 72/1 reads as
		// 72 and 2999/10 reads as 299.
		get => (int)GetObjectValue(282).ToDouble();
		// Stores the integer as a rational built from one uint, passing index 0 where the other
		// setters pass -1.
		set => SetObjectValue(282, new UIntPair2((uint)value), 0);
	}

	public int YResolution
	{
		get => (int)GetObjectValue(283).ToDouble();
		set => SetObjectValue(283, new UIntPair2((uint)value), 0);
	}

	internal DateTime? DateTimeValue
	{
		get
		{
			// Returns null whenever TryParseDate fails on DateTimeText; the setter passes null
			// through and otherwise formats the date with the format string from ResourceCache.
			if (StateHelpers.TryParseDate(DateTimeText, out DateTime parsed, false))
			{
				return parsed;
			}
			return null;
		}
		set => DateTimeText = value.HasValue ? value.GetValueOrDefault().ToString(ResourceCache.Lookup(596717508)) : null;
	}

	public void RemoveEntry(EntryType type)
	{
		// The enum value is cast to its tag number; RemoveTag performs the same removal for a raw
		// tag number.
		RemoveKey((ushort)type);
	}

	public void RemoveTag(ushort tag)
	{
		RemoveKey(tag);
	}

	public Chunk GetEntry(EntryType type)
	{
		return GetItem((ushort)type);
	}

	internal virtual byte[] Serialize()
	{
		// Only the stored image, EXIF and GPS entries are written; the cached maker-note entries
		// and subgroups are not.
		return WriteStream(ImageEntries, ExifEntries, GpsEntries);
	}

	protected uint ReadUIntTag(ushort tag)
	{
		// Returns the first value of a short or long entry; a missing tag, any other entry type or
		// an empty value array gives 0.
		Chunk item = GetItem(tag);
		uint result = 0u;
		if (item is ShortEntry shortEntry && shortEntry.Values.Length != 0)
		{
			result = shortEntry.Values[0];
		}
		else if (item is LongArrayTag longEntry && longEntry.Values.Length != 0)
		{
			result = longEntry.Values[0];
		}
		return result;
	}

	protected new void SetUInt(ushort tag, uint value, int index)
	{
		Chunk entry;
		// Picks the narrowest entry that holds the value: 4000 becomes a ShortEntry, 70000 a
		// LongArrayTag, and index is passed on to StoreItem.
		if (value <= ushort.MaxValue)
		{
			entry = new ShortEntry(tag) { Values = new ushort[] { (ushort)value } };
		}
		else
		{
			entry = new LongArrayTag(tag) { Values = new uint[] { value } };
		}
		StoreItem(entry, index);
	}

	protected byte[] WriteStream(IList<Chunk> imageEntries, IList<Chunk> exifEntries, IList<Chunk> gpsEntries)
	{
		// The buffer starts at a capacity of 4096 bytes, and buffer.Data is read before the using
		// block disposes it.
		using (ByteBuffer buffer = new ByteBuffer(new MemoryStream(4096), true))
		{
			BinaryPayloadWriter writer = new BinaryPayloadWriter(buffer);
			IfdLayout layout = new IfdLayout(CollectionHelper.ToArray<Chunk>(imageEntries), CollectionHelper.ToArray<Chunk>(exifEntries), CollectionHelper.ToArray<Chunk>(gpsEntries), null, false, false);
			writer.WriteHeaderFields();
			// The directories are measured before anything is written, so their data can be placed
			// right after them: dataOffset is the position after the header plus the layout size.
			long layoutSize = layout.Measure(writer);
			long dataOffset = writer.GetPosition() + layoutSize;
			// The last argument is true only when no thumbnail is set; the thumbnail directory
			// below is always written with true.
			layout.Write(writer, dataOffset, thumbnail == null);
			if (thumbnail != null)
			{
				// Fixed entries for the thumbnail directory: compression 6, 72/1 X and Y
				// resolution and resolution unit 2, with offset and length starting as zero
				// placeholders.
				ShortEntry compression = new ShortEntry(259) { Values = new ushort[] { 6 } };
				RationalArrayTag xResolution = new RationalArrayTag(282) { Values = new UIntPair2[] { new UIntPair2(72u, 1u) } };
				RationalArrayTag yResolution = new RationalArrayTag(283) { Values = new UIntPair2[] { new UIntPair2(72u, 1u) } };
				ShortEntry resolutionUnit = new ShortEntry(296) { Values = new ushort[] { 2 } };
				LongArrayTag offsetTag = new LongArrayTag(TiffTag.JpegInerchangeFormat) { Values = new uint[1] };
				LongArrayTag lengthTag = new LongArrayTag(TiffTag.JpegInterchangeFormatLength) { Values = new uint[1] };
				Chunk[] thumbnailEntries = { compression, xResolution, yResolution, resolutionUnit, offsetTag, lengthTag };
				IfdLayout thumbnailLayout = new IfdLayout(thumbnailEntries, null, null, null, false, false);

				long thumbnailLayoutSize = thumbnailLayout.Measure(writer);
				// The thumbnail directory starts where the main layout left the writer, and the
				// thumbnail data follows right after it.
				long thumbnailIfdPosition = writer.GetPosition();
				dataOffset = thumbnailIfdPosition + thumbnailLayoutSize;
				byte alignment = writer.BlockAlignment();
				// Rounds dataOffset up to the writer's block alignment; with alignment 4, an
				// offset of 1001 gives padding 3 and becomes 1004, while 1000 gives padding 4,
				// equal to the alignment, so it stays.
				long padding = alignment - dataOffset % alignment;
				if (padding != alignment)
				{
					dataOffset += padding;
				}

				// The thumbnail is saved first, straight into the base stream at the aligned
				// offset, because its length is only known afterwards.
				buffer.Position = dataOffset;
				((DocumentBase)thumbnail).SaveToStream(buffer.BaseStream);
				long thumbnailLength = buffer.Position - dataOffset;
				// Fills the JPEG interchange offset and length placeholders now that both values
				// are known.
				offsetTag.Values = new uint[] { (uint)dataOffset };
				lengthTag.Values = new uint[] { (uint)thumbnailLength };
				dataOffset += thumbnailLength;

				// Seeks back and writes the thumbnail directory with the real offset and length;
				// writing it before saving the image would have recorded zeros.
				writer.SetPosition(thumbnailIfdPosition);
				thumbnailLayout.Write(writer, dataOffset, true);
			}
			return buffer.Data;
		}
	}

	private Chunk[] GetParsedMakerNoteEntries()
	{
		// Reparses only after MakerNoteRaw was assigned; later calls return the cached array
		// without parsing again.
		if (makerNoteDirty)
		{
			byte[] raw = MakerNoteRaw;
			if (raw != null)
			{
				makerNoteEntries = EntryParser.Parse(new ByteSource2(raw, 0), 0L);
			}
			makerNoteDirty = false;
			// Resetting the flag makes the next Subgroups read rebuild from the newly parsed
			// entries.
			subgroupsLoaded = false;
		}
		return makerNoteEntries;
	}

	private Chunk[] GetNestedMakerNoteEntries()
	{
		// Covers the case where the maker-note tag is held as a NestedEntriesTag rather than as
		// raw bytes.
		NestedEntriesTag nested = GetItem(37500) as NestedEntriesTag;
		if (nested != null)
		{
			return nested.Entries;
		}
		return null;
	}

	private void LoadSubgroups()
	{
		// Subgroup parsing needs both the camera Make and the maker-note entries; if either is
		// missing, the method returns without touching the subgroups field.
		string make = Make;
		if (string.IsNullOrEmpty(make))
		{
			return;
		}
		Chunk[] entries = Entries;
		if (entries == null)
		{
			return;
		}
		subgroups = SubgroupParser.Parse(entries, make);
	}
}
