/*
 * Static helpers that wrap single values in record types, plus a string hash and a default
 * descriptor list. CreateDefaultItems chains the helpers into a list of eight descriptors in fixed
 * order, where only the first item depends on its argument.
 */
using System.Collections.Generic;
using System.Text;

[StringValue]
internal sealed class ValueFactory3
{
    /// <summary>
    /// Encodes the text as UTF-8 and builds an Int32 from offset 0 with ReadInt32BigEndian, so
    /// texts that share their first four UTF-8 bytes give the same result.
    /// </summary>
    public static int ComputeStringHash(string text)
    {
        Encoding encoding = EncodingHelper2.GetEncoding(@"UTF-8");
        return
            BigEndianConverter.ReadInt32BigEndian(
                encoding.GetBytes(text), 0);
    }
    public static TextRecord5 CreateFromText(string text)
    {
        var record = new TextRecord5();
        record
            .SetText(text);
        return
            record;
    }
    public static FormatSignature2 WrapSource(ResourceKind kind)
    {
        var value = kind;
        return
            new FormatSignature2(value);
    }
    public static FixedIntValue CreateIntValue(int number)
    {
        var value = number;
        return
            new FixedIntValue(value);
    }
    public static FlagNode CreateBoolFlag(bool flag)
    {
        var value = flag;
        return
            new FlagNode(value);
    }
    public static BoolOption CreateBoolOption(bool flag)
    {
        var value = flag;
        return
            new BoolOption(value);
    }
    public static FlagRecord CreateBoolSetting(bool flag)
    {
        var value = flag;
        return
            new FlagRecord(value);
    }
    public static BitFlagSet CreateTriStateFlags(bool first, bool second, bool third)
    {
        var firstValue = first;
        var secondValue = second;
        var thirdValue = third;
        return
            new BitFlagSet(firstValue, secondValue, thirdValue);
    }
    public static ColorIndexRecord2 CreateEnumValue(ColorIndex2 index)
    {
        var value = index;
        return
            new ColorIndexRecord2(value);
    }
    public static ChunkCollection CreateDefault()
    {
        return
            new ChunkCollection();
    }
    /// <summary>
    /// The order is: the count as an int value, a true flag, a false option and setting, three
    /// false flags, the default color index, a new chunk collection and the pair 0,0.
    /// </summary>
    public static List<ChunkDescriptor> CreateDefaultItems(int count)
    {
        var items = new List<ChunkDescriptor>();
        items
            .Add(CreateIntValue(count));
        items
            .Add(CreateBoolFlag(true));
        items
            .Add(CreateBoolOption(false));
        items
            .Add(CreateBoolSetting(false));
        items
            .Add(CreateTriStateFlags(false, false, false));
        items
            .Add(CreateEnumValue(default(ColorIndex2)));
        items
            .Add(CreateDefault());
        items
            .Add(CreatePair(0, 0));
        return
            items;
    }
    public static CoordinatePoint2 CreatePair(double first, double second)
    {
        double x = first;
        double y = second;
        return
            new CoordinatePoint2(x, y);
    }
}
