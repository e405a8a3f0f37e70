/// <summary>
/// Detects and loads CGM images. CanLoad inspects only the first two bytes of the stream. Load
/// parses the whole stream into a CgmFile through a binary command reader, then wraps the result in
/// a CgmImage.
/// </summary>
internal sealed class CgmImporter : IImageLoader2
{
    static CgmImporter()
    {
        HandlerRegistry2.RegisterEntry(15, 22223, 3, 358088574);
    }

    private string FilePath = ResourceStrings2.GetString(-923288007);

    public bool CanLoad(ZenviNor.StreamContainer sCont, ZenviNor.LoadOptions options)
    {
        int num = 0;
        try
        {
            int num2 = sCont.Stream.ReadByte();
            num = num2;
            num = ((num << 8) | sCont.Stream.ReadByte());
        }
        catch (System.IO.EndOfStreamException)
        {
            return false;
        }
        // The two bytes form a big-endian word that matches only when its top four bits are 0 and
        // bits 5 to 11 equal 1. For example, 0x0020 matches, but 0x0040 and 0x1020 do not. A
        // ReadByte result of -1 makes the word negative, so the check fails.
        int num3 = num >> 12;
        if ((num >> 5) % 128 == 1 && num3 == 0)
        {
            return true;
        }
        return false;
    }

    public ZenviNor.Image Load(ZenviNor.StreamContainer sCont, ZenviNor.LoadOptions options)
    {
        HandlerRegistry2.DisposeStream<ZenviNor.FileFormats.Cgm.CgmImage>(sCont, 15);
        return new ZenviNor.FileFormats.Cgm.CgmImage().fsko(LoadFrom(sCont.Stream));
    }

    private ZenviNor.FileFormats.Cgm.CgmFile LoadFrom(System.IO.Stream stream)
    {
        ZenviNor.FileFormats.Cgm.CgmFile cgmFile = new ZenviNor.FileFormats.Cgm.CgmFile();
        ZenviNor.FileFormats.Cgm.Import.DefaultBinaryReader defaultBinaryReader = new ZenviNor.FileFormats.Cgm.Import.DefaultBinaryReader(stream, cgmFile, new CommandFactory());
        try
        {
            // Messages collected by the reader are copied into fshg before the reader is disposed.
            defaultBinaryReader.ReadCommands();
            cgmFile.fshg.AddRange(defaultBinaryReader.Messages);
        }
        finally
        {
            defaultBinaryReader.Dispose();
        }
        return cgmFile;
    }
}
