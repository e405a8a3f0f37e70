using System.Collections.Generic;

[Tag]
internal sealed class ValueFactory
{
    /// <summary>
    /// Reads the first four encoded bytes of the string as a big-endian int, so strings that share
    /// those bytes hash alike.
    /// </summary>
    public static int HashString(string str)
    {
        return ByteOrderConverter.ReadInt32BigEndian(EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312534038)).GetBytes(str), 0);
    }

    public static DataBlock CreateFromText(string str)
    {
        DataBlock decArr = new DataBlock();
        decArr.SetText(str);
        return decArr;
    }

    public static EncodingPreamble CreateWrapper(EffectKind kind)
    {
        return new EncodingPreamble(kind);
    }

    public static IntValueRecord CreateIntegerValue(int num)
    {
        return new IntValueRecord(num);
    }

    public static BoolValueBox CreateTrueFlag(bool bl)
    {
        return new BoolValueBox(bl);
    }

    public static BoolFlag CreateFlagValue(bool bl)
    {
        return new BoolFlag(bl);
    }

    public static FlagSetting CreateFalseFlag(bool bl)
    {
        return new FlagSetting(bl);
    }

    public static ObjectLock CreateThreeFlags(bool bl1, bool bl2, bool bl3)
    {
        return new ObjectLock(bl1, bl2, bl3);
    }

    public static ColorRecord2 CreateFromStructure(ColorValue color)
    {
        return new ColorRecord2(color);
    }

    public static ResourceBundle CreateEmpty()
    {
        return new ResourceBundle();
    }

    /// <summary>
    /// Builds eight entries in a fixed order; only the first uses value, the rest hold the fixed
    /// defaults passed below.
    /// </summary>
    public static List<ResourceBase> CreateDefaultList(int value)
    {
        List<ResourceBase> decLst = new List<ResourceBase>();
        decLst.Add(CreateIntegerValue(value));
        decLst.Add(CreateTrueFlag(true));
        decLst.Add(CreateFlagValue(false));
        decLst.Add(CreateFalseFlag(false));
        decLst.Add(CreateThreeFlags(false, false, false));
        decLst.Add(CreateFromStructure((ColorValue) 0));
        decLst.Add(CreateEmpty());
        decLst.Add(CreateDoublePair(0, 0));
        return decLst;
    }

    public static DoublePoint2 CreateDoublePair(double px, double py)
    {
        return new DoublePoint2(px, py);
    }
}
