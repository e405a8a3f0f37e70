/// <summary>
/// Holds mutable state under the names low, high, range, code, mask, total, checksum, position,
/// depth and mode, plus three arrays, each behind a plain getter and setter with no checks. The
/// only work is in the constructor, which allocates 97 Slot pairs and two 33-entry uint arrays and
/// sets every slot to default, so each Start and End begin at zero. Slot is a struct held by value
/// in the array, so a change must be made on the array element itself, as GetSlots()[i].Start = x.
/// Changing a local copy leaves the stored slot as it was. The setters replace arrays whole,
/// without checking their length.
/// </summary>
internal sealed class RangeCoder2
{
    private uint low;
    private uint high;
    private uint range;
    private uint code;
    private uint mask;
    private uint total;
    private uint checksum;
    private Slot[] slots;
    private uint position;
    private int depth;
    private uint[] lengths;
    private uint[] weights;
    private int mode;

    public RangeCoder2()
    {
        SetSlots(new Slot[97]);
        SetLengths(new uint[33]);
        SetWeights(new uint[33]);
        for (int i = 0; i < GetSlots().Length; i++)
        {
            GetSlots()[i] = default(Slot);
        }
    }

    public uint GetLow()
    {
        return low;
    }

    public void SetLow(uint value)
    {
        low = value;
    }

    public uint GetHigh()
    {
        return high;
    }

    public void SetHigh(uint value)
    {
        high = value;
    }

    public uint GetRange()
    {
        return range;
    }

    public void SetRange(uint value)
    {
        range = value;
    }

    public uint GetCode()
    {
        return code;
    }

    public void SetCode(uint value)
    {
        code = value;
    }

    public uint GetMask()
    {
        return mask;
    }

    public void SetMask(uint value)
    {
        mask = value;
    }

    public uint GetTotal()
    {
        return total;
    }

    public void SetTotal(uint value)
    {
        total = value;
    }

    public uint GetChecksum()
    {
        return checksum;
    }

    public void SetChecksum(uint value)
    {
        checksum = value;
    }

    public Slot[] GetSlots()
    {
        return slots;
    }

    public void SetSlots(Slot[] value)
    {
        slots = value;
    }

    public uint GetPosition()
    {
        return position;
    }

    public void SetPosition(uint value)
    {
        position = value;
    }

    public int GetDepth()
    {
        return depth;
    }

    public void SetDepth(int value)
    {
        depth = value;
    }

    public uint[] GetLengths()
    {
        return lengths;
    }

    public void SetLengths(uint[] value)
    {
        lengths = value;
    }

    public uint[] GetWeights()
    {
        return weights;
    }

    public void SetWeights(uint[] value)
    {
        weights = value;
    }

    public int GetMode()
    {
        return mode;
    }

    public void SetMode(int value)
    {
        mode = value;
    }

    public struct Slot
    {
        public int Start;
        public int End;
    }
}
