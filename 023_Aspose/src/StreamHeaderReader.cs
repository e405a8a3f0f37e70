/// <summary>
/// Builds an int array the length of the wrapped memory stream and puts baseValue + offset at index
/// 0. When the stream has readable data, it copies the first half plus one of its bytes over the
/// array's start and compares each with the signature byte at the same index. Each mismatch sets
/// the RuntimeState thread depth to 150. It then disables RuntimeState.
/// </summary>
internal sealed class StreamHeaderReader
{
    private DataStream stream;


    internal StreamHeaderReader(DataStream stream)
    {
        this.stream = stream;
    }

    internal int[] ReadHeader(uint baseValue, uint offset)
    {
        int[] array = new int[this.stream.GetMemoryStream().Length];
        array[0] = (int)(baseValue + offset);
        if (this.stream.GetMemoryStream().Length > 0L && this.stream.GetMemoryStream().CanRead)
        {
            // Compares half the stream length plus one bytes; for example, 10 bytes give 6.
            int count = (int)this.stream.GetMemoryStream().Length / 2 + 1;
            byte[] bytes = this.stream.GetMemoryStream().ToArray();
            for (int i = 0; i < count; i++)
            {
                if (bytes[i] != (byte)this.stream.GetSignature().GetBytes()[i])
                {
                    RuntimeState.SetThreadDepth(150);
                }

                // Overwrites index 0 as well, so the base value stays only in a stream that is not
                // read.
                array[i] = bytes[i];
            }

            RuntimeState.SetEnabled(false);
        }

        return array;
    }

    internal DataStream GetStream()
    {
        return this.stream;
    }

    internal void SetStream(DataStream stream)
    {
        this.stream = stream;
    }
}
