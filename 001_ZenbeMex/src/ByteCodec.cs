/// <summary>
/// Holds count integers read from a descriptor's fbdn() and writes them back as a leading zero
/// followed by each value. Count() reports count + 1 to include that zero. Read(index) indexes only
/// the stored values, so index 0 is the first value, not the zero.
/// </summary>
internal sealed class ByteCodec : CodecBase2
{
    private readonly int count;
    private readonly ChangeList values;

    private ByteCodec(int count, ChangeList values)
    {
        this.count = count;
        this.values = values;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int Count()
    {
        return count + 1;
    }

    public static ByteCodec Read(CodecDescriptor descriptor, int count)
    {
        ChangeList values = new ChangeList(count);
        for (int index = 0; index < count; index++)
            values[index] = (int)descriptor.fbdn();
        return new ByteCodec(count, values);
    }

    public override void Assign(AttributeSet2 target)
    {
        target.WriteShortAsByte((short)0);
        for (int index = 0; index < count; index++)
            target.WriteShortAsByte((short)values[index]);
    }

    public override int Read(int index)
    {
        return values[index];
    }
}
