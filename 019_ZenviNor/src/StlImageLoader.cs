/*
 * Detects and loads STL images, and the static constructor makes one HandlerRegistry2 entry when
 * the type is first used. CanLoad rejects a file-backed container whose lowercased extension,
 * leading dot included, differs from a resource string. Other containers are probed through
 * StlFormatHandler2.IsBusy. Load returns null when the parser's IsDone is false.
 */
using System;
using System.IO;
using ZenviNor.FileFormats.Stl;
using System.Collections.Generic;

internal sealed class StlImageLoader : IImageLoader2
{
    static StlImageLoader()
    {
        HandlerRegistry2.RegisterEntry(6, 4, 999444, -10);
    }

    public bool CanLoad(ZenviNor.StreamContainer cad, ZenviNor.LoadOptions _)
    {
        ZenviNor.FileStreamContainer fileStreamContainer = cad as ZenviNor.FileStreamContainer;
        bool result;
        if (fileStreamContainer != null && !string.IsNullOrEmpty(fileStreamContainer.FilePath) && new FileInfo(fileStreamContainer.FilePath).Extension.ToLower() != this.extension)
        {
            result = false;
        }
        else
        {
            IStlParser parser = new StlFormatHandler2(cad.Stream);
            result = parser.IsBusy();
        }

        return result;
    }

    public ZenviNor.Image Load(ZenviNor.StreamContainer streamContainer, ZenviNor.LoadOptions ctx)
    {
        // DisposeStream is called before the parser reads the stream, and the parser's queue is
        // copied into a new List<int> for the image.
        HandlerRegistry2.DisposeStream<StlImage>(streamContainer, 6);
        IStlParser parser = new StlFormatHandler2(streamContainer.Stream);
        StlImage result = null;
        if (parser.IsDone())
        {
            result = new StlImage(parser.GetStrategy());
            result.gggp(new List<int>(parser.GetQueue().ToArray()));
            result.gggo(parser.GetKey());
        }

        return result;
    }

    private string extension = ResourceStrings2.GetString(-923429749);
}
