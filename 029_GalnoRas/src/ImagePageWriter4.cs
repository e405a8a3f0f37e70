/*
 * Writes one image page to an output stream, either passing the image through or re-encoding and
 * resizing it. RenderPage uses IsSizeUnchanged to compare the configured size limits with the
 * payload's size. When they match, the image is copied or re-saved in the output file type.
 * Otherwise WriteResized encodes the image into memory, decodes it, resizes it and saves it.
 * ToImageFormat and CreateSaveOptions map file types the same way, so the encoder and the save
 * format agree.
 */
using System;
using System.IO;
using SelneNo.ImageOptions;
using GalnoRas.Viewer;
using GalnoRas.Viewer.Drawing;

internal sealed class ImagePageWriter4 : HtmlViewPageBase
{
    private readonly ImageDocumentHandler handler;

    private ImageDocumentHandler GetHandler()
    {
        return this.handler;
    }

    protected override FileType OutputFileType
    {
        get
        {
            return this.GetHandler().GetFileType2();
        }
    }

    protected override void RenderPage(int pageNumber, Stream output)
    {
        if (this.IsSizeUnchanged())
        {
            // When the handler's PageCount() result equals FileType.PNG, the source bytes are
            // copied out unchanged after a rewind. Any other result is re-encoded with the options
            // for OutputFileType.
            if (((DocumentViewerBase<SelneNo.Image>)this.GetHandler()).PageCount() == FileType.PNG)
            {
                StreamExtensions.RewindIfSeekable(this.GetHandler().OpenStream());
                StreamExtensions.CopyTo(this.GetHandler().OpenStream(), output);
                return;
            }
            SelneNo.ImageOptionsBase options = ImagePageWriter4.CreateSaveOptions(this.OutputFileType);
            this.GetHandler().SaveTo(output, options);
            return;
        }
        else
        {
            this.WriteResized(output);
        }
    }

    private void WriteResized(Stream output)
    {
        MemoryStream buffer = new MemoryStream();
        try
        {
            SelneNo.ImageOptionsBase options = ImagePageWriter4.CreateSaveOptions(this.OutputFileType);
            this.GetHandler().SaveTo(buffer, options);
            // The buffer must be rewound before BitmapEncoder reads it, or reading would start at
            // the end of the data just written.
            buffer.Position = 0L;
            using (BitmapEncoder source = BitmapEncoder.FromStream(buffer))
            {
                // The resize takes the exact width and height and the maximums from htmlOptions.
                using (BitmapEncoder resized = source.Resize(htmlOptions.ImageWidth, htmlOptions.ImageHeight, htmlOptions.ImageMaxWidth, htmlOptions.ImageMaxHeight))
                {
                    resized.Save(output, ImagePageWriter4.ToImageFormat(this.OutputFileType));
                }
            }
        }
        finally
        {
            buffer.Dispose();
        }
    }

    private bool IsSizeUnchanged()
    {
        // True when the configured width, height and maximums already match the payload's width
        // and height, so no resize is needed.
        return ImageUtils.IsSizeMatch(htmlOptions.ImageWidth, htmlOptions.ImageHeight, htmlOptions.ImageMaxWidth, htmlOptions.ImageMaxHeight, this.GetHandler().Payload().Width, this.GetHandler().Payload().Height);
    }

    private static Image2DFormat ToImageFormat(FileType fileType)
    {
        // JPG and GIF map to their own formats, and every other type becomes PNG, matching
        // CreateSaveOptions below.
        if (fileType == FileType.JPG)
        {
            return Image2DFormat.Jpeg;
        }
        if (fileType != FileType.GIF)
        {
            return Image2DFormat.Png;
        }
        return Image2DFormat.Gif;
    }

    private static SelneNo.ImageOptionsBase CreateSaveOptions(FileType fileType)
    {
        if (fileType == FileType.JPG)
        {
            return new JpegOptions();
        }
        if (fileType != FileType.GIF)
        {
            return new PngOptions();
        }
        return new GifOptions();
    }

    protected override PageOrientation GetPageOrientation(int pageNumber)
    {
        return this.GetHandler().GetPageOrientation();
    }
}
