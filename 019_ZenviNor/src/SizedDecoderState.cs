/*
 * Reads a sample-buffer entry from the header: one channel byte, then a fixed number of floats
 * chosen by that byte.
 */
using System;

internal class SizedDecoderState : CodecBase4
{
    private int size = 6;

    public SizedDecoderState()
    {
    }

    internal int GetBaseSize()
    {
        return 4;
    }

    internal int GetSize()
    {
        return size;
    }

    internal override StyledElement CreateEntity()
    {
        return new SampleBuffer5();
    }

    /// <summary>
    /// A null state throws, but a wrong entry type, a missing header or a failed read returns
    /// false.
    /// </summary>
    internal override bool ReadEntity(IRenderState2 a, StyledElement b)
    {
        if (a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923393497));
        }

        SampleBuffer5 fc = b as SampleBuffer5;

        if (fc == null)
        {
            return false;
        }

        if (a.GetHeader() == null)
        {
            return false;
        }

        try
        {
            fc.SetChannel(a.GetHeader().ReadBytes(1)[0]);

            // Channel 1 reads 4 floats; any other value, such as 0 or 2, reads 6.
            int e = fc.GetChannel() == 1 ? GetBaseSize() : GetSize();

            fc.SetSamples(a.GetHeader().ReadFloats(e));
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }
}
