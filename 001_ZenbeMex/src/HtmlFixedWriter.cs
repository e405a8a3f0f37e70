/// <summary>
/// Renders VCE content to a string by writing it through a PCE writer into a memory stream and
/// decoding it with the options' encoding; also pads lengths to four-byte multiples.
/// </summary>
internal static class HtmlFixedWriter
{
    internal static string WriteToString(VCE content, ZenbeMex.Saving.HtmlSaveOptions options)
    {
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        try
        {
            PCE writer = new PCE(stream, options);
            content.VCEiFt(writer);
            writer.u();
            byte[] bytes = yY.m(stream);
            return options.Encoding.GetString(bytes).Replace(YFP.O(-746496830), YFP.O(-745682133));
        }
        finally
        {
            stream.Dispose();
        }
    }

    internal static void PadToFourBytes(VY writer, int length)
    {
        // For length 10 the remainder is 2, so u(0) runs twice; length 12 adds nothing.
        int remainder = length % 4;
        if (remainder == 0)
        {
            return;
        }
        for (int i = 0; i < 4 - remainder; i++)
        {
            writer.u(0);
        }
    }
}
