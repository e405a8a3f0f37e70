internal sealed class ParityBitSource : CounterBase
{
public ParityBitSource(ComparisonSource isRelevant, ComparisonKey version, ComparisonOptions2 length) 
: 
base(isRelevant, version, length)
{
}

public override int GetParity()
{
// A count of zero gives false. Otherwise an odd count gives true and an even count gives false, so
// 3 yields true and 4 yields false.
int count = this.anxx(false);
if (count == 0)
{
return ItemLister.boby(false);
}
else
{
return ItemLister.boby((count % 2) == 1);
}
}
}

internal sealed class FallbackProvider : ModuleTableBase
{
internal FallbackProvider()
: 
base(StringTable.cgza(1247620393))
{
}
}

internal class TaggedValueHolder : Asn1Encodable, iyg
{
private readonly CertificateSource2 optional;

private readonly int baseTagNumber;

private readonly Asn1Encodable trueObj;

[System.Obsolete("Use 'GetInstance' from tagged object instead")]
public TaggedValueHolder(int tagNo, Asn1Encodable simpleObj)
{
this.optional = null;
this.baseTagNumber = tagNo;
this.trueObj = simpleObj;
}

internal TaggedValueHolder(TaggedValueHolder original)
{
// The copy shares the parsed object and base object with the original.
optional = original.optional;
baseTagNumber = original.baseTagNumber;
trueObj = original.trueObj;
}

public TaggedValueHolder(CertificateSource2 seqObj)
{
// Only a source for which daij() returns 3 is accepted. The tag number is then set to -1 because
// the parsed object stands in for a tag and base object.
if (seqObj.daij() != 3)
{
throw new System.ArgumentException(StringTable.cgza(1246000076), StringTable.cgza(1246000026));
}
this.optional = seqObj;
this.baseTagNumber = -1;
this.trueObj = null;
}

public static TaggedValueHolder GetInstance(Asn1Encodable obj)
{
if (obj == null)
{
throw new System.ArgumentNullException(StringTable.cgza(1246000023));
}

// An existing holder is returned as the same instance, not a copy. The sequence form is tried
// before the tagged form, and input that matches neither gives null rather than an exception.
TaggedValueHolder existing = obj as TaggedValueHolder;
if (existing != null)
{
return existing;
}

CertificateSource2 seq = CertificateSource2.daii(obj);
if (seq != null)
{
return new TaggedValueHolder(seq);
}

Source2 tagged = Source2.bqrl(obj);
if (tagged != null && tagged.bqrl() && tagged.bqrm())
{
return new TaggedValueHolder(tagged.bqrp(), tagged.bqrr());
}

return null;
}

public virtual bool HasParsedObject()
{
return optional != null;
}

public virtual CertificateSource2 GetParsedObject()
{
return optional;
}

public virtual int GetTagNumber()
{
return baseTagNumber;
}

public virtual Asn1Encodable GetBaseObject()
{
return trueObj;
}

public override Asn1Object ToAsn1Object()
{
// The parsed object takes priority. With neither it nor a base object set, no encoding can be
// produced and this throws.
if (optional != null)
{
return optional.ToAsn1Object();
}
if (trueObj != null)
{
return new ElementFactory3(true, baseTagNumber, trueObj);
}

throw new System.InvalidOperationException();
}

}

internal sealed class DataHeader : Control
{
private int _length;

private ClipRegion _buffer;

/// <exception cref="T:System.IO.IOException"></exception>
protected override void ReadFields()
{
// These reads consume the stream in order. The second Int32 is discarded but must still be read so
// that the record count lands on the right field.
aghx().clyh();
aghx().ReadInt32();
SetRecordCount(aghx().ReadInt32());
// Each read replaces the body with a fresh region instead of merging into the previous one.
SetRecordBody(new ClipRegion());
GetRecordBody().ReadRegions(aghx());
}

public int RecordCount()
{
return _length;
}

private void SetRecordCount(int value)
{
_length = value;
}

public ClipRegion GetRecordBody()
{
return _buffer;
}

private void SetRecordBody(ClipRegion value)
{
_buffer = value;
}

}

/// <summary>Wraps a generic IDictionary as a read-only view.</summary>
internal sealed class ReadOnlyDictionaryView<T0, T1> : iyj<T0, T1>
{
[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
private readonly System.Collections.Generic.IDictionary<T0, T1> dictionary;

/// <summary>
/// Wrap a generic IDictionary.
/// </summary>
internal ReadOnlyDictionaryView(System.Collections.Generic.IDictionary<T0, T1> dictionary)
{
if (null == dictionary)
{
throw new System.ArgumentNullException(StringTable.cgza(1246204791));
}


// The dictionary is wrapped, not copied, so later changes to it show through this view.
this.dictionary = dictionary;
}

/// <returns>True if the dictionary contains the key-value pair.</returns>
public override bool Contains(System.Collections.Generic.KeyValuePair<T0, T1> item)
{
return dictionary.Contains(item);
}

/// <returns>True if the dictionary contains the key.</returns>
public override bool ContainsKey(T0 key)
{
return dictionary.ContainsKey(key);
}

/// <summary>Copies the elements of the dictionary to an array of KeyValuePairs, starting at the given array index.</summary>
public override void CopyTo(System.Collections.Generic.KeyValuePair<T0, T1>[] array, int arrayIndex)
{
dictionary.CopyTo(array, arrayIndex);
}

/// <returns>The number of elements in the dictionary.</returns>
public override int Count
{
get { return dictionary.Count; }
}

/// <returns>An enumerator over the key-value pairs.</returns>
public override System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<T0, T1>> GetEnumerator()
{
return dictionary.GetEnumerator();
}

/// <returns>An adapted Collection of the keys of the dictionary.</returns>
public override System.Collections.Generic.ICollection<T0> Keys
{
get { return new qad<T0>(dictionary.Keys); }
}

/// <summary>
/// Gets the value associated with the given key.
/// </summary>
/// <param name="key">The key whose value we seek.</param>
/// <param name="value">If present, the value of the specified key, else the default value for the value type.</param>
/// <returns>True if the key was found.</returns>
public override bool TryGetValue(T0 key, out T1 value)
{
return dictionary.TryGetValue(key, out value);
}

/// <returns>An adapted Collection of the values of the dictionary.</returns>
public override System.Collections.Generic.ICollection<T1> Values
{
get { return new qad<T1>(dictionary.Values); }
}

protected override T1 GetItem(T0 key)
{
// A missing key surfaces through the wrapped dictionary's indexer, which normally throws
// KeyNotFoundException.
return dictionary[key];
}

}

internal abstract class LayoutElement
{
private System.Drawing.RectangleF mediaBox;

private readonly ItemView cornerFlags;

private LineList<LayoutElement> next;

private SectionItem type6Font;

private anj type3Font;

/// <summary>
/// This constructor creates its own context. Children, style and renderer start out null in both
/// constructors.
/// </summary>
protected LayoutElement(System.Drawing.RectangleF mediaBox)
{
cornerFlags = new ItemView();
SetBounds(mediaBox);
}

protected LayoutElement(ItemView cornerFlags)
{
this.cornerFlags = cornerFlags;
// The context field must be assigned before this call, because the starting bounds are read from
// it. A null context fails here.
SetBounds(GetContext().adxq());
}

public virtual nv GetDefaultKind()
{
return default(nv);
}

public System.Drawing.RectangleF GetBounds()
{
return mediaBox;
}

public void SetBounds(System.Drawing.RectangleF value)
{
mediaBox = value;
}

public ItemView GetContext()
{
return cornerFlags;
}

public LineList<LayoutElement> GetChildren()
{
return next;
}

public void SetChildren(LineList<LayoutElement> value)
{
next = value;
}

public SectionItem GetStyle()
{
return type6Font;
}

public void SetStyle(SectionItem value)
{
type6Font = value;
}

public anj GetRenderer()
{
return type3Font;
}

public void SetRenderer(anj value)
{
type3Font = value;
}

}

internal sealed class ErrorLogWriter
{
public ErrorLogWriter()
{
}

public void WriteError(myb source, string location, string MessageText, params object[] messageArgs)
{
System.IO.TextWriter writer = System.Console.Error;
if (location != null)
{
writer.Write(StringTable.cgza(1247792574), location);
}
// MessageText is a composite format string, so braces in it must match messageArgs.
writer.Write(MessageText, messageArgs);
writer.Write(StringTable.cgza(1247032465));
}

public void WriteError(myb source, object context, string MessageText, string detail, object[] messageArgs)
{
}

public void WriteDiagnostic(myb source, string location, string MessageText, params object[] messageArgs)
{
System.IO.TextWriter writer = System.Console.Error;
if (location != null)
{
writer.Write(StringTable.cgza(1247792574), location);
}
writer.Write(StringTable.cgza(1247440488));
writer.Write(MessageText, messageArgs);
writer.Write(StringTable.cgza(1247032465));
}

public void WriteDiagnostic(myb source, object context, string MessageText, string detail, object[] messageArgs)
{
}
}

internal static class HtmlExporter
{
/// <returns>The HTML text</returns>
internal static string RenderToHtml(Node4 node, ZenbeMex.Saving.HtmlSaveOptions options)
{
using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
{
sih htmlWriter = new sih(ms, options);
node.ajta(htmlWriter);
htmlWriter.dxxl();

byte[] bytes = StreamBytes.facu(ms);
// The bytes are decoded with the encoding taken from the save options.
return options.Encoding.GetString(bytes).Replace(StringTable.cgza(1247685787), StringTable.cgza(1246938240));
}
}

/// <summary>
/// Writes zero bytes so that <paramref name="length"/> is padded up to a multiple of four.
/// </summary>
/// <param name="writer">Output to pad.</param>
/// <param name="length">Number of bytes written so far.</param>
internal static void AddPadding(BinaryWriter2 writer, int length)
{
// A length already on a four-byte boundary needs no padding. For example, a length of 10 leaves 2
// here, so the loop writes 2 zero bytes and the total becomes 12.
int noOfExtraBytes = length % 4;
if (noOfExtraBytes == 0)
{
return;
}

for (int i = 0; i < (4 - noOfExtraBytes); i++)
{
writer.aonn((byte)0);
}
}

}
