/*
 * Stores ints and floats in one ByteBuffer9. SetInteger and SetFloat write at the buffer's current
 * Length, so each call appends, while GetIndex and GetValue read back at a given index. Kind
 * starts as Undefined.
 */
using ZenviNor.FileFormats.GLB;

internal sealed class TrackedValueStore
{
    public int GetIndex(int index)
    {
        int result = buffer.ReadInt32(index);
        return result;
    }

    public float GetValue(int index)
    {
        float result = buffer.ReadSingle(index);
        return result;
    }

    public void SetInteger(int value)
    {
        int index = buffer.Length();
        buffer.Write(index, value);
    }

    public void SetFloat(float value)
    {
        int index = buffer.Length();
        buffer.Write(index, value);
    }

    public DataKind2 Kind = DataKind2.Undefined;

    private ByteBuffer9 buffer = new ByteBuffer9();
}
