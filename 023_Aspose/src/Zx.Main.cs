using System;
using System.IO;

/// <summary>
/// Packs the encoded frames into one archive; each frame is encoded on its own.
/// </summary>
internal sealed class MultiFrameEncoder {
	public MultiFrameEncoder() { }

	/// <summary>
	/// Encodes every frame and returns the packed data.
	/// </summary>
	public byte[] EncodeFrames(SectionTable options, DataSection collection) {
		var rows = new ChunkWriter(collection.GetHeader());

		// Every frame reads from the same shared buffer; only the width and height change from one
		// frame to the next.
		for (var i = 0; i < collection.GetFrameCount(); i++) {
			collection.GetFrameSize(i, out var w, out var h);
			var df = new PropertyWriter();
			StreamRecordParser img = new StreamRecordParser(df, new Defaults(), true);
			img.SetOffsets(options);
			df.Parent(img);

			df.Execute(new ByteWindowStack(collection.GetBuffer(), w, h));
			// The frame buffer is rewound and closed before ToArray is called;
			// MemoryStream.ToArray still works after Close.
			img.Buffer().Seek(0, SeekOrigin.Begin);
			img.Buffer().Close();
			rows.Append(img.Buffer().ToArray());
		}

		using var stream = new MemoryStream();
		var writer = new RecordWriter3(new ArchiveWriter(stream));
		writer.Write(rows.Finish(), 0);
		// The archive stream is closed before ToArray, which MemoryStream still allows, so the
		// full contents come back.
		stream.Close();

		return stream.ToArray();
	}

}

internal sealed class TileSource3 : ITransform {
	public TileSource3(ChunkDescriptor descriptor, int width, int height) {
		this.descriptor = descriptor;
		this.width = width;
		this.height = height;
	}

	private readonly ChunkDescriptor descriptor;
	private readonly int width;
	private readonly int height;
}

internal sealed class Matrix5x5 {
	/// <summary> Всего чисел в матрице </summary>
	private const int ElementCount = 5 * 5;

	/// <summary>
	/// Elements are stored in row-major order, so cell (r, c) sits at index r*5+c; for example M23
	/// is at index 13.
	/// </summary>
	private readonly float[] _elements = new float[ElementCount];

	/// <summary> Создает матрицу с единичной диагональю </summary>
	public Matrix5x5() {
		this[0, 0] = 1f;
		this[1, 1] = 1f;
		this[2, 2] = 1f;
		this[3, 3] = 1f;
		this[4, 4] = 1f;
	}

	/// <summary> Создает матрицу с данными элементами </summary>
	/// <exception cref="ArgumentNullException" />
	/// <exception cref="ArgumentOutOfRangeException" />
	public Matrix5x5(float[][] elements) {
		if (elements == null) {
			throw new ArgumentNullException(ResourceStrings.GetString(-1405630715));
		}

		if (elements.Length != 5) {
			throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405630712), string.Format(ResourceStrings.GetString(-1405630689), 5));
		}

		for (var j = 0; j < 5; j++) {
			if (elements[j] == null) {
				throw new ArgumentNullException(ResourceStrings.GetString(-1405630634), ResourceStrings.GetString(-1405630627));
			}

			if (elements[j].Length != 5) {
				throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405632362), string.Format(ResourceStrings.GetString(-1405632355), 5));
			}
		}

		CopyFrom(elements);
	}

	public float GetCell00() {
		return _elements[0];
	}

	public void SetCell00(float value) {
		_elements[0] = value;
	}

	public float GetCell01() {
		return _elements[1];
	}

	public void SetCell01(float value) {
		_elements[1] = value;
	}

	public float GetCell02() {
		return _elements[2];
	}

	public void SetCell02(float value) {
		_elements[2] = value;
	}

	public float GetCell03() {
		return _elements[3];
	}

	public void SetCell03(float value) {
		_elements[3] = value;
	}

	public float GetCell04() {
		return _elements[4];
	}

	public void SetCell04(float value) {
		_elements[4] = value;
	}

	/// <summary> Get/set element M10 </summary>
	public float GetCell10() {
		return _elements[5];
	}

	/// <summary> Get/set element M10 </summary>
	public void SetCell10(float value) {
		_elements[5] = value;
	}

	/// <summary> Get/set element M11 </summary>
	public float GetCell11() {
		return _elements[6];
	}

	/// <summary> Get/set element M11 </summary>
	public void SetCell11(float value) {
		_elements[6] = value;
	}

	/// <summary> Get/set element M12 </summary>
	public float GetCell12() {
		return _elements[7];
	}

	/// <summary> Get/set element M12 </summary>
	public void SetCell12(float value) {
		_elements[7] = value;
	}

	/// <summary> Get/set element M13 </summary>
	public float GetCell13() {
		return _elements[8];
	}

	/// <summary> Get/set element M13 </summary>
	public void SetCell13(float value) {
		_elements[8] = value;
	}

	/// <summary> Get/set element M14 </summary>
	public float GetCell14() {
		return _elements[9];
	}

	/// <summary> Get/set element M14 </summary>
	public void SetCell14(float value) {
		_elements[9] = value;
	}

	/// <summary> Get/set element M20 </summary>
	public float GetCell20() {
		return _elements[10];
	}

	/// <summary> Get/set element M20 </summary>
	public void SetCell20(float value) {
		_elements[10] = value;
	}

	/// <summary> Get/set element M21 </summary>
	public float GetCell21() {
		return _elements[11];
	}

	/// <summary> Get/set element M21 </summary>
	public void SetCell21(float value) {
		_elements[11] = value;
	}

	/// <summary> Get/set element M22 </summary>
	public float GetCell22() {
		return _elements[12];
	}

	/// <summary> Get/set element M22 </summary>
	public void SetCell22(float value) {
		_elements[12] = value;
	}

	/// <summary> Get/set element M23 </summary>
	public float GetCell23() {
		return _elements[13];
	}

	/// <summary> Get/set element M23 </summary>
	public void SetCell23(float value) {
		_elements[13] = value;
	}

	/// <summary> Get/set element M24 </summary>
	public float GetCell24() {
		return _elements[14];
	}

	/// <summary> Get/set element M24 </summary>
	public void SetCell24(float value) {
		_elements[14] = value;
	}

	/// <summary> Get/set element M30 </summary>
	public float GetCell30() {
		return _elements[15];
	}

	/// <summary> Get/set element M30 </summary>
	public void SetCell30(float value) {
		_elements[15] = value;
	}

	/// <summary> Get/set element M31 </summary>
	public float GetCell31() {
		return _elements[16];
	}

	/// <summary> Get/set element M31 </summary>
	public void SetCell31(float value) {
		_elements[16] = value;
	}

	/// <summary> Get/set element M32 </summary>
	public float GetCell32() {
		return _elements[17];
	}

	/// <summary> Get/set element M32 </summary>
	public void SetCell32(float value) {
		_elements[17] = value;
	}

	/// <summary> Get/set element M33 </summary>
	public float GetCell33() {
		return _elements[18];
	}

	/// <summary> Get/set element M33 </summary>
	public void SetCell33(float value) {
		_elements[18] = value;
	}

	/// <summary> Get/set element M34 </summary>
	public float GetCell34() {
		return _elements[19];
	}

	/// <summary> Get/set element M34 </summary>
	public void SetCell34(float value) {
		_elements[19] = value;
	}

	/// <summary> Get/set element M40 </summary>
	public float GetCell40() {
		return _elements[20];
	}

	/// <summary> Get/set element M40 </summary>
	public void SetCell40(float value) {
		_elements[20] = value;
	}

	/// <summary> Get/set element M41 </summary>
	public float GetCell41() {
		return _elements[21];
	}

	/// <summary> Get/set element M41 </summary>
	public void SetCell41(float value) {
		_elements[21] = value;
	}

	/// <summary> Get/set element M42 </summary>
	public float GetCell42() {
		return _elements[22];
	}

	/// <summary> Get/set element M42 </summary>
	public void SetCell42(float value) {
		_elements[22] = value;
	}

	/// <summary> Get/set element M43 </summary>
	public float GetCell43() {
		return _elements[23];
	}

	/// <summary> Get/set element M43 </summary>
	public void SetCell43(float value) {
		_elements[23] = value;
	}

	/// <summary> Get/set element M44 </summary>
	public float GetCell44() {
		return _elements[24];
	}

	/// <summary> Get/set element M44 </summary>
	public void SetCell44(float value) {
		_elements[24] = value;
	}

	/// <summary> Обращение к элементу матрицы по строке и столбцу </summary>
	public float this[int row, int col] {
		get {
			ValidateIndices(row, col);
			return _elements[row*5 + col];
		}

		set {
			ValidateIndices(row, col);
			_elements[row*5 + col] = value;
		}
	}

	/// <summary> осуществляет быстрое копирование </summary>
	public float[][] ToJagged() {
		var array = new float[5][];

		for (var i = 0; i < 5; i++) {
			array[i] = new float[5];
			Array.Copy(_elements, i*5, array[i], 0, 5);
		}

		return array;
	}

	/// <summary> Внутренний метод, проверяющий выход за пределы матрицы </summary>
	/// <exception cref="ArgumentOutOfRangeException" />
	private static void ValidateIndices(int row, int col) {
		if (row < 0 || row >= 5) {
			throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405632284), string.Format(ResourceStrings.GetString(-1405632277), 5));
		}

		if (col < 0 || col >= 5) {
			throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405632466), string.Format(ResourceStrings.GetString(-1405632459), 5));
		}
	}

	/// <summary> Быстрое копирование элементов </summary>
	private void CopyFrom(float[][] elements) {
		for (var j = 0; j < 5; j++) {
			Array.Copy(elements[j], 0, _elements, j*5, 5);
		}
	}
}

internal sealed class DescriptorBlock : FilterBase2 {
	private byte flags;
	private TypeArgument2 primaryType;
	private string name;
	private TypeArgument2 secondaryType;
	private TypeArgument2[] innerItems = System.Array.Empty<TypeArgument2>();
	private TypeArgument2[] outerItems = System.Array.Empty<TypeArgument2>();

	public DescriptorBlock() {
	}

	public byte GetFlags() {
		return flags;
	}

	public void SetFlags(byte value) {
		flags = value;
	}

	/// <summary>
	/// Bit 0 and bit 1 of the flags byte.
	/// </summary>
	public bool IsFlagOneSet() {
		return (GetFlags() & 1) != 0;
	}

	public bool IsFlagTwoSet() {
		return (GetFlags() & 2) != 0;
	}

	public TypeArgument2 GetPrimaryType() {
		return primaryType;
	}

	public void SetPrimaryType(TypeArgument2 value) {
		primaryType = value;
	}

	public string GetName() {
		return name;
	}

	public void SetName(string str) {
		name = str;
	}

	public TypeArgument2[] GetInnerItems() {
		return innerItems;
	}

	public void SetInnerItems(TypeArgument2[] items) {
		innerItems = items;
	}

	public TypeArgument2[] GetOuterItems() {
		return outerItems;
	}

	public void SetOuterItems(TypeArgument2[] items) {
		outerItems = items;
	}

	public TypeArgument2 GetSecondaryType() {
		return secondaryType;
	}

	public void SetSecondaryType(TypeArgument2 value) {
		secondaryType = value;
	}

	public override byte Code {
		get { return 0; }
	}
}

/// <summary>
/// Порядковое сравнение строк.
/// </summary>
internal sealed class OrdinalStringComparer2 : System.Collections.IComparer {
	private OrdinalStringComparer2() {
	}
	/// <summary>
	/// Всегда возвращает одну и ту же ссылку.
	/// </summary>
	public static readonly System.Collections.IComparer Instance = new OrdinalStringComparer2();
	public int Compare(object x, object y) {
		return System.String.CompareOrdinal((string) x, (string) y);
	}
}

internal sealed class LayoutKey : WrapperBase2 {
	private BoundingRect owner;
	private uint keyValue;
	private uint sequence;
	private LayoutMode mode;
	private LayoutOptions options;
	internal LayoutKey(ReadContext container) : base(container) { }

	internal BoundingRect GetOwner() {
		return owner;
	}

	internal void SetOwner(BoundingRect value) {
		owner = value;
	}

	internal uint GetKeyValue() {
		return keyValue;
	}

	internal void SetKeyValue(uint value) {
		keyValue = value;
	}

	internal uint GetSequence() {
		return sequence;
	}

	internal void SetSequence(uint value) {
		sequence = value;
	}

	internal LayoutMode GetMode() {
		return mode;
	}

	internal void SetMode(LayoutMode value) {
		mode = value;
	}

	internal LayoutOptions GetOptions() {
		return options;
	}

	internal void SetOptions(LayoutOptions value) {
		options = value;
	}

	/// <summary>
	/// Equality also requires the base class fields to match; GetHashCode must combine the same
	/// fields to stay consistent with it.
	/// </summary>
	protected bool IsEqualTo(LayoutKey other) {
		return base.IsEqualTo(other) && object.Equals(owner, other.owner) && keyValue == other.keyValue && sequence == other.sequence && mode == other.mode && object.Equals(options, other.options);
	}

	public override bool Equals(object obj) {
		if (ReferenceEquals(null, obj)) {
			return false;
		}
		if (ReferenceEquals(this, obj)) {
			return true;
		}
		// Exact type matching keeps equality symmetric even with subclasses of the base type.
		if (obj.GetType() != GetType()) {
			return false;
		}
		return IsEqualTo((LayoutKey) obj);
	}

	public override int GetHashCode() {
		unchecked {
			var hashCode = base.GetHashCode();
			// Multiplying by 397 spreads the bits of each field, and the unchecked block lets
			// overflow wrap instead of throwing.
			hashCode = (hashCode*397)^(owner != null ? owner.GetHashCode() : 0);
			hashCode = (hashCode*397)^(int) keyValue;
			hashCode = (hashCode*397)^(int) sequence;
			hashCode = (hashCode*397)^(int) mode;
			hashCode = (hashCode*397)^(options != null ? options.GetHashCode() : 0);
			return hashCode;
		}
	}
}

internal sealed class DecodeException2 : DecodeException3 {
	public DecodeException2() {
	}
	public DecodeException2(String message) : base(message) {
	}
	public DecodeException2(String message, System.Exception innerException) : base(message, innerException) {
	}
	public DecodeException2(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {
	}
}
