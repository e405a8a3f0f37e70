/*
 * Base for DjVu chunks: each chunk reads its four-character ID inside the constructor, reads a
 * big-endian length for non-container kinds, and then lets the subclass parse the rest.
 * CreateChunk picks the subclass for a BlockKind2 and falls back to BlockLocatorReader for any
 * kind it does not list. The reader, parent and image are kept in TypedWeakReference wrappers and
 * read back through Target. Newtonsoft.Json serializes only the attributed members and reaches
 * those three objects through private properties that read and rebuild the wrappers.
 */
using SelneNo.FileFormats.Djvu;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

[Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
internal abstract class DjvuChunk : SelneNo.DisposableObject {
	[Newtonsoft.Json.JsonPropertyAttribute]
	private global::System.Int32 length;
	[Newtonsoft.Json.JsonPropertyAttribute]
	private global::System.String chunkID;
	[Newtonsoft.Json.JsonPropertyAttribute]
	private global::System.Int64 offset;

	private TypedWeakReference<SelneNo.FileFormats.Djvu.DjvuImage> imageReference;
	private TypedWeakReference<DjvuChunk> parentReference;
	private TypedWeakReference<SerializableBinaryReader> readerReference;

	protected DjvuChunk(SerializableBinaryReader reader, DjvuChunk parent, SelneNo.FileFormats.Djvu.DjvuImage image)
		: base() {
		this.readerReference = new TypedWeakReference<SerializableBinaryReader>(reader);
		this.parentReference = new TypedWeakReference<DjvuChunk>(parent);
		this.imageReference = new TypedWeakReference<SelneNo.FileFormats.Djvu.DjvuImage>(image);
		if (reader != null) {
			// Taken before ReadHeader reads the ID, so the stored offset is four bytes before the
			// position where the ID starts.
			this.offset = reader.CurrentPosition() - 4L;
			ReadHeader(reader);
			// ParseBody, and GetFormKind inside ReadHeader, are virtual calls made from this
			// constructor, so the subclass overrides run before the subclass constructor body;
			// they must not rely on state that body sets.
			ParseBody(reader);
		}
	}

	public abstract BlockKind2 GetFormKind();

	protected abstract void ParseBody(SerializableBinaryReader reader);

	[Newtonsoft.Json.JsonPropertyAttribute]
	private SelneNo.FileFormats.Djvu.DjvuImage SerializableDjvuImage {
		get {
			if (this.imageReference == null)
				return null;
			return this.imageReference.Target;
		}
		set {
			this.imageReference = new TypedWeakReference<SelneNo.FileFormats.Djvu.DjvuImage>(value);
		}
	}

	[Newtonsoft.Json.JsonPropertyAttribute]
	private DjvuChunk SerializableParent {
		get {
			if (this.parentReference == null)
				return null;
			return this.parentReference.Target;
		}
		set {
			this.parentReference = new TypedWeakReference<DjvuChunk>(value);
		}
	}

	[Newtonsoft.Json.JsonPropertyAttribute]
	private SerializableBinaryReader SerializableReader {
		get {
			if (this.readerReference == null)
				return null;
			return this.readerReference.Target;
		}
		set {
			this.readerReference = new TypedWeakReference<SerializableBinaryReader>(value);
		}
	}

	public DjvuChunk GetParent() {
		return this.parentReference.Target;
	}

	public global::System.Int32 GetLength() {
		return this.length;
	}

	protected void SetLength(global::System.Int32 value) {
		if (GetLength() != value) {
			this.length = value;
		}
	}

	public global::System.String GetChunkId() {
		return this.chunkID;
	}

	private void SetChunkId(global::System.String value) {
		if (GetChunkId() != value) {
			this.chunkID = value;
		}
	}

	public global::System.Int64 GetOffset() {
		return this.offset;
	}

	protected void SetOffset(global::System.Int64 value) {
		if (GetOffset() != value) {
			this.offset = value;
		}
	}

	public global::System.String GetFormName() {
		// The enum name is upper-cased and each underscore becomes a colon, so Form_Djvu gives
		// FORM:DJVU.
		return this.GetFormKind().ToString().ToUpper().Replace('_', ':');
	}

	/// <summary>
	/// Only the four FORM subtypes count as containers; plain Form and every other kind do not.
	/// </summary>
	public global::System.Boolean IsFormContainer() {
		if (this.GetFormKind() == BlockKind2.Form_Djvu) {
			return true;
		} else if (this.GetFormKind() == BlockKind2.Form_Djvi) {
			return true;
		} else if (this.GetFormKind() == BlockKind2.Form_Thum) {
			return true;
		}
		return this.GetFormKind() == BlockKind2.Form_Djvm;
	}

	public SelneNo.FileFormats.Djvu.DjvuImage GetImage() {
		return this.imageReference.Target;
	}

	protected SerializableBinaryReader GetReader() {
		return this.readerReference.Target;
	}

	/// <summary>
	/// Each branch constructs the chunk and therefore parses it at once when reader is non-null.
	/// </summary>
	public static DjvuChunk CreateChunk(SerializableBinaryReader reader, SelneNo.FileFormats.Djvu.DjvuImage image, DjvuChunk parent, BlockKind2 kind) {
		DjvuChunk chunk = null;
		if (kind == BlockKind2.Form) {
			chunk = new DjvuFormNode(reader, parent, image);
		} else if (kind == BlockKind2.Form_Djvm) {
			chunk = new DjvmFormatInfo(reader, parent, image);
		} else if (kind == BlockKind2.Form_Djvu) {
			chunk = new FormDjvuChunk(reader, parent, image);
		} else if (kind == BlockKind2.Form_Djvi) {
			chunk = new FormTypeRecord(reader, parent, image);
		} else if (kind == BlockKind2.Form_Thum) {
			chunk = new ThumbnailOptions(reader, parent, image);
		} else if (kind == BlockKind2.Dirm) {
			chunk = new CompressedDataBlock(reader, parent, image);
		} else if (kind == BlockKind2.Navm) {
			chunk = new BookmarkSection(reader, parent, image);
		} else if (kind == BlockKind2.Anta) {
			chunk = new RecordFactory(reader, parent, image);
		} else if (kind == BlockKind2.Antz) {
			chunk = new SerializedNode(reader, parent, image);
		} else if (kind == BlockKind2.Txta) {
			chunk = new FileOffsetLocator(reader, parent, image);
		} else if (kind == BlockKind2.Txtz) {
			chunk = new NodeResolver(reader, parent, image);
		} else if (kind == BlockKind2.ShapeDictionaryKind) {
			chunk = new ShapeDictionaryBlock(reader, parent, image);
		} else if (kind == BlockKind2.Sjbz) {
			chunk = new ImageRecord3(reader, parent, image);
		} else if (kind == BlockKind2.FG44) {
			chunk = new ForegroundImageBlock(reader, parent, image);
		} else if (kind == BlockKind2.BG44) {
			chunk = new BackgroundImageResource(reader, parent, image);
		} else if (kind == BlockKind2.TH44) {
			chunk = new ThumbnailImageResource(reader, parent, image);
		} else if (kind == BlockKind2.WMRM) {
			chunk = new WatermarkResource(reader, parent, image);
		} else if (kind == BlockKind2.FGbz) {
			chunk = new PaletteBlock(reader, parent, image);
		} else if (kind == BlockKind2.Info) {
			chunk = new ImageHeader5(reader, parent, image);
		} else if (kind == BlockKind2.Incl) {
			chunk = new IncludeRule(reader, parent, image);
		} else if (kind == BlockKind2.BGjp) {
			chunk = new SeekableDataBlock(reader, parent, image);
		} else if (kind == BlockKind2.FGjp) {
			chunk = new DataRecord(reader, parent, image);
		} else if (kind == BlockKind2.Block) {
			chunk = new UnsupportedChunk(reader, parent, image);
		} else {
			// Any kind without a branch above, including values the enum does not name, gets this
			// reader.
			chunk = new BlockLocatorReader(reader, parent, image);
		}
		return chunk;
	}

	/// <summary>
	/// Throws a plain Exception for a non-enum type. The default instance from Activator is passed
	/// to GetValue, which ignores it for static fields, and values come back in the order
	/// reflection lists the public static fields.
	/// </summary>
	private static System.Collections.Generic.IEnumerable<System.Object> GetEnumValues(System.Type enumType) {
		if (!enumType.IsEnum) {
			throw new System.Exception(StringDecoder.DecodeString(312515439));
		}
		System.Object instance = System.Activator.CreateInstance(enumType);
		System.Reflection.FieldInfo[] fields = enumType.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
		System.Collections.Generic.List<object> values = new System.Collections.Generic.List<System.Object>(fields.Length);
		for (System.Int32 i = 0; i < fields.Length; i++) {
			values.Add(fields[i].GetValue(instance));
		}
		return values;
	}

	public SerializableBinaryReader ResolveReader() {
		return GetReader();
	}

	public override global::System.String ToString() {
		return global::System.String.Format(StringDecoder.DecodeString(312515395), GetFormName(), this.GetOffset());
	}

	private void ReadHeader(SerializableBinaryReader reader) {
		// Four bytes are read as UTF-8 text. Container kinds read no length field, so their length
		// stays 0 unless ParseBody sets it.
		SetChunkId(reader.ReadUtf8String(4));
		if (!IsFormContainer()) {
			SetLength(reader.ReadInt32BigEndian());
		}
	}
}
