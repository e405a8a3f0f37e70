/// <summary>
/// Provides several small helpers: a serializer that loads an embedded byte array once and passes
/// it as a stream, with a value and a key, to a shared instance; a table-of-contents entry that
/// reads its page's text from an archive; a source wrapper with a nesting level; volatile copy and
/// array-clearing helpers; and a field collection indexed by case-insensitive name.
/// FieldDataCollection can be filled only through its protected AddField, so a subclass must build
/// it.
/// </summary>
internal sealed class KeyedSerializer : XorSerializer<KeyedSerializer>
{
	private static byte[] licenseData;

	private static readonly object licenseLock = new object();

	internal override void CompareWith<T>(T value, bool withData, byte[] key)
	{
		object stream = null;
		// When withData is false, a null stream is passed instead.
		if (withData) {
			// Double-checked lock, so the embedded data is loaded once; each call still wraps the
			// shared array in its own MemoryStream.
			if (licenseData == null) {
				lock (licenseLock) {
					if (licenseData == null) {
						licenseData = new LicenseLoader2().LoadEmbeddedData();
					}
				}
			}
			stream = new System.IO.MemoryStream(licenseData);
		}
		object[] args = new object[] { value, stream, key };
		cachedInstance.Equals(args);
	}
}

internal sealed class PageTocItem2 : GalnoRas.Parser.Data.TocItem
{
	private readonly ArchiveReader reader;

	public PageTocItem2(ArchiveReader reader, int depth, string text, System.Nullable<int> pageIndex)
		: base(depth, text, pageIndex)
	{
		if (reader == null) {
			throw new System.ArgumentNullException(ResourceStrings.azv(844098823));
		}
		this.reader = reader;
	}

	/// <summary>
	/// Only an entry with a page index can extract text; otherwise InvalidOperationException is
	/// thrown.
	/// </summary>
	public override System.IO.TextReader ExtractText()
	{
		if (!PageIndex.HasValue) {
			throw new System.InvalidOperationException();
		}
		return new PagedTextReader(reader, PageIndex, null);
	}
}

internal sealed class SourceWithLevel : ReaderBase
{
	private f source;

	private int level;

	/// <summary>
	/// The level defaults to 0.
	/// </summary>
	public SourceWithLevel(f source)
		: this(source, 0)
	{
		SetSource(source);
	}

	public SourceWithLevel(f source, int level)
		: base(ItemKind.Source)
	{
		SetSource(source);
		SetLevel(level);
	}

	public f GetSource()
	{
		return source;
	}

	private void SetSource(f value)
	{
		source = value;
	}

	public int GetLevel()
	{
		return level;
	}

	private void SetLevel(int value)
	{
		level = value;
	}
}

internal static class VolatileHelper
{
	private static volatile int sourceValue;

	private static volatile int sinkValue;

	/// <summary>
	/// Each overload replaces the incoming value with the shared source field, narrowed to the
	/// parameter's type where needed, and writes the result to the sink field.
	/// </summary>
	public static void VolatileCopy(ref byte value)
	{
		value = (byte)sourceValue;
		sinkValue = value;
	}

	public static void VolatileCopy(ref int value)
	{
		value = sourceValue;
		sinkValue = value;
	}

	public static void VolatileCopy(ref long value)
	{
		value = sourceValue;
		sinkValue = (int)value;
	}

	public static void VolatileCopy(ref char value)
	{
		value = (char)sourceValue;
		sinkValue = value;
	}

	public static void ClearArray(System.Array array, int index, int length)
	{
		System.Array.Clear(array, index, length);
	}

	/// <summary>
	/// Clears GetLength(0) elements from index 0, which is the whole array when it is
	/// one-dimensional.
	/// </summary>
	public static void ClearArray(System.Array array)
	{
		ClearArray(array, 0, array.GetLength(0));
	}
}

/// <summary>
/// Keeps fields in insertion order and also groups them under their invariant upper-cased name, so
/// duplicate names are all kept.
/// </summary>
internal class FieldDataCollection : System.Collections.Generic.IEnumerable<GalnoRas.Parser.Data.FieldData>, System.Collections.IEnumerable
{
	private readonly System.Collections.Generic.List<GalnoRas.Parser.Data.FieldData> fields;

	private readonly System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<GalnoRas.Parser.Data.FieldData>> fieldsByName;

	private readonly int position;

	private readonly DocumentBase owner;

	private readonly GalnoRas.Parser.Templates.Template template;

	protected FieldDataCollection(DocumentBase owner, GalnoRas.Parser.Templates.Template template, int position)
	{
		this.owner = owner;
		this.template = template;
		this.position = position;
		fields = new System.Collections.Generic.List<GalnoRas.Parser.Data.FieldData>();
		fieldsByName = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<GalnoRas.Parser.Data.FieldData>>();
	}

	public System.Collections.Generic.IEnumerator<GalnoRas.Parser.Data.FieldData> GetEnumerator()
	{
		return fields.GetEnumerator();
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return fields.GetEnumerator();
	}

	public int GetPosition()
	{
		return position;
	}

	protected DocumentBase GetOwner()
	{
		return owner;
	}

	protected GalnoRas.Parser.Templates.Template GetTemplate()
	{
		return template;
	}

	/// <summary>
	/// A null or empty name throws. An unknown name returns an empty array rather than null;
	/// otherwise the stored list for that name is returned in insertion order.
	/// </summary>
	protected System.Collections.Generic.IList<GalnoRas.Parser.Data.FieldData> GetFieldsByName(string name)
	{
		if (string.IsNullOrEmpty(name)) {
			throw new System.ArgumentException(ResourceStrings.azv(844095668));
		}
		string key = name.ToUpperInvariant();
		if (!fieldsByName.ContainsKey(key)) {
			return new GalnoRas.Parser.Data.FieldData[0];
		}
		return fieldsByName[key];
	}

	/// <summary>
	/// Every field whose name matches ignoring case joins the same list under one upper-cased key,
	/// and a list is created the first time a key appears.
	/// </summary>
	protected void AddField(GalnoRas.Parser.Data.FieldData field)
	{
		if (field == null) {
			throw new System.ArgumentNullException(ResourceStrings.azv(844074444));
		}
		fields.Add(field);
		if (!fieldsByName.ContainsKey(field.Name.ToUpperInvariant())) {
			fieldsByName[field.Name.ToUpperInvariant()] = new System.Collections.Generic.List<GalnoRas.Parser.Data.FieldData>();
		}
		fieldsByName[field.Name.ToUpperInvariant()].Add(field);
	}
}
