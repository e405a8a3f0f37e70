/// <summary>
/// ASN.1 value made of a required boolean followed by up to three optional parts: a DerUtf8String,
/// a Utf8Text and an extension wrapper. Parsing takes element 0 as the boolean and then consumes
/// later elements in order. Each of the first two optional parts is accepted only when the next
/// element has its type, and any element still left becomes the extension. A boolean followed by a
/// Utf8Text therefore leaves firstValue null and sets secondValue. GetContent writes the boolean
/// and then only the non-null parts in the same order. FromObject returns an existing instance as
/// is and null for null.
/// </summary>
internal sealed class OptionsTupleNode : AsnEncodable
{
private DerBoolean flag;
private DerUtf8String firstValue;
private Utf8Text secondValue;
private ExtensionWrapper thirdValue;
public OptionsTupleNode(DerBoolean flag, DerUtf8String firstValue, Utf8Text secondValue, ExtensionWrapper thirdValue)
{
this.flag = flag;
this.firstValue = firstValue;
this.secondValue = secondValue;
this.thirdValue = thirdValue;
}
private OptionsTupleNode(EncodableSequence sequence)
{
this.flag = DerBoolean.GetInstance((object)sequence[0]);
int index = 1;
if (index < sequence.GetCount() && sequence[index] is DerUtf8String)
{
this.firstValue = DerUtf8String.GetInstance((object)sequence[index++]);
}
if (index < sequence.GetCount() && sequence[index] is Utf8Text)
{
this.secondValue = Utf8Text.FromObject((object)sequence[index++]);
}
if (index < sequence.GetCount())
{
this.thirdValue = ExtensionWrapper.FromObject(sequence[index++]);
}
}
public static OptionsTupleNode FromObject(object obj)
{
if (obj is OptionsTupleNode)
{
return (OptionsTupleNode)obj;
}
if (obj == null)
{
return null;
}
return new OptionsTupleNode(EncodableSequence.FromObject(obj));
}
public override PdfObject GetContent()
{
AsnEncodable[] required = new AsnEncodable[1];
required[0] = flag;
ItemList items = new ItemList(required);
AsnEncodable[] optional = new AsnEncodable[3];
optional[0] = firstValue;
optional[1] = secondValue;
optional[2] = thirdValue;
items.AddRangeNonNull(optional);
DerSequence sequence = new DerSequence(items);
return sequence;
}
public bool HasFlag()
{
return flag.IsTrue();
}
public DerUtf8String GetFirstValue()
{
return firstValue;
}
public Utf8Text GetSecondValue()
{
return secondValue;
}
public ExtensionWrapper GetThirdValue()
{
return thirdValue;
}
}
