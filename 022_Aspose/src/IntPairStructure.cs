/*
 * A resource structure that holds two ints under a fixed key. It saves them as four big-endian
 * ints: the key, the payload length, the first value and the second value.
 */
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed class IntPairStructure : Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure
{
    private int firstValue;
    private int secondValue;

    internal IntPairStructure(ClassID classId) : base(classId)
    {
    }

    public override int Key
    {
        get
        {
            return 1383033964;
        }
    }

    public override int Length
    {
        get
        {
            // Four 4-byte fields (key, length field and the two values) make 16 bytes.
            int length = 4;
            length += 4;
            length += 4;
            length += 4;
            return length;
        }
    }

    public int FirstValue()
    {
        return firstValue;
    }

    public void SetFirstValue(int value)
    {
        firstValue = value;
    }

    public int SecondValue()
    {
        return secondValue;
    }

    public void SetSecondValue(int value)
    {
        secondValue = value;
    }

    protected override void SaveData(Aspose.PSD.StreamContainer stream)
    {
        stream.Write(BigEndianConverter.ToBytes(Key));
        // The written length leaves out the key and the length field itself: 16 - 8 = 8 bytes of
        // payload.
        stream.Write(BigEndianConverter.ToBytes(Length - 8));
        stream.Write(BigEndianConverter.ToBytes(FirstValue()));
        stream.Write(BigEndianConverter.ToBytes(SecondValue()));
    }
}
