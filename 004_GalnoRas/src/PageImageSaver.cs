/*
 * Renders one page of the converter's document into a stream as JPEG. WritePage fetches save
 * options that are created once with the configured quality. They are then reused, with only the
 * page selection replaced on each call.
 */
using System.Buffers;


using System.Drawing;

using System.Drawing.Imaging;

using System.IO;



using System.Runtime.Versioning;

using System.Security;






using System.Drawing;
using System.Drawing.Printing;

using GalnoRas.Editor.Options;

using ZenbeMex.Saving;

using ZenbeMex.Drawing;










using System.Drawing;

using System.Drawing.Imaging;

using System.IO;




using System.Runtime.Versioning;

using System.Security;











using GalnoRas.Editor.Options;





using ZenbeMex;

using ZenbeMex.Saving;

using Color = System.Drawing.Color;



internal sealed class PageImageSaver : JpgViewBase
{
    protected internal override void WritePage(int pageNumber, System.IO.Stream stream)
    {
        ZenbeMex.Saving.ImageSaveOptions options = this.GetSaveOptions(pageNumber);
        this.GetConverter().GetDocument().Save(stream, options);
    }

    private ZenbeMex.Saving.ImageSaveOptions GetSaveOptions(int pageNumber)
    {
        if (this.saveOptions == null)
        {
            this.saveOptions = new ZenbeMex.Saving.ImageSaveOptions(ZenbeMex.SaveFormat.Jpeg);
            this.saveOptions.JpegQuality = (int)RenderSettings3.Quality;
        }
        // PageSet takes a zero-based index while pageNumber is one-based, so page 3 selects index
        // 2. The options object is cached, so each call overwrites the previous call's selection.
        this.saveOptions.PageSet = new ZenbeMex.Saving.PageSet(pageNumber - 1);
        return this.saveOptions;
    }

    private EmailDocumentConverter GetConverter()
    {
        return this.converter;
    }

    private ZenbeMex.Saving.ImageSaveOptions saveOptions;

    private readonly EmailDocumentConverter converter;
}
