/// <summary>
/// Makes a deep copy of a SampleBuffer2: both of its float arrays are reallocated at the same
/// lengths and their contents copied, so the clone shares neither array with the source.
/// </summary>
internal static class SampleBufferCloner {
    public static SampleBuffer2 CloneBuffer(SampleBuffer2 source)
    {
        SampleBuffer2 clone = new SampleBuffer2();
        clone.d(new float[source.d().Length]);
        clone.v(new float[source.v().Length]);
        System.Array.Copy(source.d(), clone.d(), source.d().Length);
        System.Array.Copy(source.v(), clone.v(), source.v().Length);
        return clone;
    }
}
