/// <summary>
/// Creates SampleBuffer3 elements and fills them from a render state's header. ReadEntity sets a
/// sample count, then reads samples with an argument of four times that count. It returns false for
/// a null state, a wrong element type, a missing header or any exception. ProcessEntity hands the
/// element to the top stack entry when the stack is non-empty, then runs the base processing.
/// </summary>
internal sealed class SerializerCodec : CodecBase4
{
    internal override StyledElement CreateElement()
    {
        return new SampleBuffer3();
    }

    internal override bool ReadEntity(IRenderState2 dissembler, StyledElement tag)
    {
        if (dissembler == null)
        {
            return false;
        }

        var tLink = tag as SampleBuffer3;
        if (tLink == null)
        {
            return false;
        }

        if (dissembler.GetHeader() == null)
        {
            return false;
        }

        try
        {
            // Example: index 1305 takes the count from the header, while index 1304 fixes it at 1,
            // so the samples are read with argument 4.
            if (dissembler.GetIndex() >= 1305)
            {
                tLink.SetSampleCount(dissembler.GetHeader().__nb8657ea6b4170abd9ef9976c());
            }
            else
            {
                tLink.SetSampleCount(1);
            }

            tLink.SetSamples(dissembler.GetHeader().__ne72e56a37e6939219efab4b5(4 * tLink.GetSampleCount()));
        }
        catch (System.Exception)
        {
            return false;
        }
        return true;
    }

    internal override bool ProcessEntity(IRenderState2 privateDissembler, StyledElement tag)
    {
        if (privateDissembler == null)
        {
            return false;
        }

        var tV6LinkTag = tag as SampleBuffer3;

        if (tV6LinkTag == null)
        {
            return false;
        }

        if (privateDissembler.GetStack().Count > 0)
        {
            privateDissembler.GetStack().Peek().emkw().awov(tV6LinkTag);
        }
        return base.ProcessEntity(privateDissembler, tag);
    }
}
