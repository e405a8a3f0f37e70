/*
 * Holds several unrelated helper types. One stores an int that is filled by narrowing or
 * converting other numeric wrappers, picked by their kind code. Another writes trace nodes from a
 * sink to a semicolon-separated log file. Others wrap a labelled ASN pair and expose its children,
 * set up a DjVu page comparer, convert between exactly four ASCII bytes and a four-character
 * string, and wrap an octet string as a kind value with fixed static instances.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using GalnoRas.Metadata.Common;

internal sealed partial class IntegerValue : ValueWrapper
{
    private int value;

    public IntegerValue(int a) : this() => value = a;

    public int Value() => value;

    public void Value(int a) => value = a;

    [System.Runtime.CompilerServices.SpecialName]
    public override object GetValue() => Value();

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetValue(object a)
    {
        // Explicit casts for uint, long, ulong, float and double skip the overflow check that
        // Convert.ToInt32 would apply, so in an unchecked context uint 4294967295 becomes -1 and
        // double 3.9 becomes 3 (truncated toward zero).
        int num;
        if (a is ushort)
            num = (ushort)a;
        else if (a is uint)
            num = (int)(uint)a;
        else if (a is long)
            num = (int)(long)a;
        else if (a is ulong)
            num = (int)(ulong)a;
        else if (a is float)
            num = (int)(float)a;
        else if (a is double)
            num = (int)(double)a;
        else
            num = Convert.ToInt32(a);
        Value(num);
    }

    /// <summary>
    /// Copies both the number and the target type into a new instance, so later changes to either
    /// object don't affect the other.
    /// </summary>
    public override ValueWrapper Clone()
    {
        var num = new IntegerValue();
        num.Value(value);
        num.SetTargetType(GetTargetType());
        return num;
    }

    public override ValueWrapper Merge(ValueWrapper a)
    {
        // The target type is copied before the kind is checked, so it changes even when an unknown
        // kind then throws.
        SetTargetType(a.GetTargetType());
        switch (a.GetKind())
        {
            // Kinds without a case, for example a code of 2, throw ArgumentOutOfRangeException and
            // leave the value unchanged.
            default:
                throw new ArgumentOutOfRangeException();
            case 15:
                // A bool becomes 0 or 1 through Convert.ToByte.
                Value(Convert.ToByte(((BoolValueOption)a).Value()));
                break;
            case 12:
                Value(((ByteVariant)a).ByteValue());
                break;
            case 26:
                Value(((DoubleSource)a).GetNumber());
                break;
            case 1:
                Value(((IntegerValue)a).Value());
                break;
            case 17:
                Value(((SignedByteValue)a).GetValue5());
                break;
            case 16:
                Value(((UInt16Value)a).GetValue10());
                break;
            case 13:
                // Long goes through Convert.ToInt32 and throws on overflow, while the unsigned
                // long, uint, float and number cases below use plain casts.
                Value(Convert.ToInt32(((LongValue)a).GetValue4()));
                break;
            case 19:
                Value(Convert.ToInt32((object)((EnumWrapper)a).GetEnumValue()));
                break;
            case 7:
                Value(Convert.ToInt32(((ValueHolder7)a).GetValue8()));
                break;
            case 0:
                Value((int)(IntPtr)((HandleValue)a).GetHandle());
                break;
            case 20:
                Value((int)(uint)(UIntPtr)((NativeUnsignedValue)a).GetValue3());
                break;
            case 22:
                Value((int)((FloatValue)a).GetValue9());
                break;
            case 8:
                Value((int)((NumberValue)a).GetValue11());
                break;
            case 14:
                Value((int)((UnsignedLongValue)a).GetValue7());
                break;
            case 3:
                Value((int)((UIntValue)a).Value());
                break;
        }

        // Returns this same instance with its value updated, not a copy.
        return this;
    }
}

[LabelAttribute2("Used in C# with debug class for logging.")]
[LabelAttribute12("Used in C# with debug class for logging.")]
internal sealed class CsvLogExporter : TraceWriterBase
{
    private static readonly string Separator;

    static CsvLogExporter() => Separator = ";";

    /// <summary>
    /// With no argument the file is debug.csv, and a relative path is resolved through
    /// DebugAssert.GetLogPath; an existing file is overwritten because append is false.
    /// </summary>
    internal override void Log(string a = null)
    {
        if (string.IsNullOrEmpty(a))
            a = "debug.csv";
        if (!Path.IsPathRooted(a))
            a = DebugAssert.GetLogPath(a);
        using (var streamWriter = new StreamWriter(a, false, Encoding.UTF8))
        {
            streamWriter.WriteLine(BuildHeader());
            foreach (var node in GetSink().GetNodes())
            {
                // Details are joined with commas, not the semicolon separator, so they stay
                // together in the Comments column.
                var str = node.Details != null ? string.Join(",", node.Details.ToArray()) : string.Empty;
                var blockToken = new List<string>
                {
                    node.StartTicks().ToString(),
                    node.Level.ToString(),
                    node.Operation.ToString(),
                    node.Rank().ToString(),
                    node.Latency.ToString(CultureInfo.InvariantCulture),
                    str
                };
                // Nodes without a source give a row of 6 fields, while the header always has 12
                // columns.
                if (node.Source() != null)
                {
                    blockToken.Add(node.Source().MemoryBefore.ToString());
                    blockToken.Add(node.Source().GetMemoryAfter().ToString());
                    blockToken.Add(node.Source().MemoryUsed.ToString());
                    blockToken.Add(node.Source().GetGen0Count().ToString());
                    blockToken.Add(node.Source().GetGen1Count().ToString());
                    blockToken.Add(node.Source().GetGen2Count().ToString());
                }

                var str1 = string.Join(Separator, blockToken.ToArray());
                streamWriter.WriteLine(str1);
            }
        }

        // Runs after the using block has closed the file, passing the resolved path.
        WriteLine(a);
    }

    private static string BuildHeader()
    {
        // The column order must match the field order written in Log.
        var strArray = new[]
        {
            "Id",
            "HashCode",
            "Operation",
            "StackLevel",
            "Latency",
            "Comments",
            "MemoryBefore",
            "MemoryAfter",
            "MemoryUsed",
            "Gen0Collection",
            "Gen1Collection",
            "Gen2Collection"
        };
        var str = string.Join(Separator, strArray);
        return str;
    }
}

internal sealed class NodeWrapper : AsnEncodable
{
    private readonly LabelledPair pair;

    internal NodeWrapper(AsnEncodable a) => pair = LabelledPair.FromObject(a);

    public NodeWrapper(string a, AsnEncodable b) => pair = new LabelledPair(new ObjectIdentifier(a), new ElementList(b));

    public NodeWrapper(string a, ItemList b) => pair = new LabelledPair(new ObjectIdentifier(a), new ElementList(b));

    public string GetName() => pair.GetLabel().GetId();

    /// <summary>
    /// Copies the pair's elements into a new array, so changing the array leaves the pair
    /// unchanged.
    /// </summary>
    public AsnEncodable[] GetChildren()
    {
        var cdvm = pair.GetValue();
        var kgvArray = new AsnEncodable[cdvm.GetCount()];
        for (int b = 0, c = cdvm.GetCount(); b != c; ++b)
            kgvArray[b] = cdvm[b];
        return kgvArray;
    }

    public override PdfObject GetContent() => pair.GetContent();

}

internal sealed class DjvuPageCompare : PageCompareBase
{
    internal DjvuPageCompare(SelneNo.FileFormats.Djvu.DjvuPage a)
        : base(a)
    {
        // The comparer starts disabled and must be enabled before it does any work.
        SetEnabled(false);
        ErrorPrefix = "Error DjVu page compare: ";
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override SelneNo.FileFormat Format() => (SelneNo.FileFormat)1024L;
}

internal sealed class FourCharInterpreter : ValueInterpreter
{
    public override MetadataPropertyType InterpretedValueType => MetadataPropertyType.String;

    internal override PropertyValue ConvertToInterpretedValue(PropertyValue a)
    {
        // Only a byte array of exactly 4 bytes converts; any other type or length returns null.
        if (a.Type == MetadataPropertyType.ByteArray)
        {
            var rawValue = (byte[])a.RawValue;
            if (rawValue.Length == 4)
                return new PropertyValue(Encoding.ASCII.GetString(rawValue));
        }

        return null;
    }

    internal override PropertyValue ConvertToSourceValue(PropertyValue a)
    {
        // Only a string of exactly 4 characters converts, giving 4 bytes; a non-ASCII character is
        // encoded as '?'.
        if (a.Type == MetadataPropertyType.String)
        {
            var rawValue = (string)a.RawValue;
            if (rawValue.Length == 4)
                return new PropertyValue(Encoding.ASCII.GetBytes(rawValue));
        }

        return null;
    }
}

internal sealed partial class ItemKind : AsnEncodable
{
    public static readonly ItemKind Zero = new ItemKind(KindCode.Zero);
    public static readonly ItemKind One = new ItemKind(KindCode.One);
    public static readonly ItemKind Two = new ItemKind(KindCode.Two);
    public static readonly ItemKind Three = new ItemKind(KindCode.Three);
    public static readonly ItemKind Four = new ItemKind(KindCode.Four);
    public static readonly ItemKind Five = new ItemKind(KindCode.Five);
    public static readonly ItemKind Six = new ItemKind(KindCode.Six);
    private readonly OctetStringWrapper content;

    private ItemKind(OctetStringWrapper a) => content = a;

    /// <summary>
    /// An existing ItemKind is returned as is, and an octet string is wrapped in a new one.
    /// </summary>
    public static ItemKind FromObject(object a)
    {
        if (a is ItemKind)
            return (ItemKind)a;
        if (a is OctetStringWrapper)
            return new ItemKind((OctetStringWrapper)a);
        // A null argument fails on GetType with a NullReferenceException before this
        // ArgumentException is built.
        throw new ArgumentException("Invalid object: " + a.GetType().Name, "obj");
    }

    /// <summary>
    /// Reads the wrapped octet string as a big integer.
    /// </summary>
    public BigNumber GetInfo() => content.ToBigInteger();

    public override PdfObject GetContent() => content;
}
