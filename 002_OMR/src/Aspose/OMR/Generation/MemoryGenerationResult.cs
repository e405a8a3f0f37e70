using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using DraneZo;

namespace Aspose.OMR.Generation;

/// <summary>
/// Generation result, containing Template (omrml) and TemplateImage (png) as MemoryStreams.
/// Use this if you want to avoid file system operations. Call methods from this class to obtain parts of the result
/// </summary>
public class MemoryGenerationResult
{
    private readonly GenerationResult _generationResult;

    /// <summary>
    /// Wraps an existing result without copying it, so later changes to that result show up in the
    /// streams returned here.
    /// </summary>
    public MemoryGenerationResult(GenerationResult result)
    {
        if (result == null)
        {
            throw new ArgumentNullException(nameof(result));
        }

        _generationResult = result;
    }

    private GenerationResult GetGenerationResult()
    {
        return _generationResult;
    }

    /// <summary>
    /// Use it to get a Stream of the omr for lazy source file creation.
    /// Remember to Dispose stream.
    /// </summary>
    /// <returns>MemoryStream containing Template (omrml) File</returns>
    public MemoryStream GetOmr(Encoding encoding = null)
    {
        if (encoding == null)
        {
            // UTF-8 is used when no encoding is given; the GetBytes call used here writes no
            // byte-order mark.
            encoding = Encoding.UTF8;
        }
        // The stream is positioned at zero and holds the whole template encoded at once.
        return new MemoryStream(encoding.GetBytes(GetGenerationResult().Template));
    }

    /// <summary>
    /// Use it to get a list[Stream] of images containing the background of the omr. You Should Dispose streams
    /// </summary>
    [SuppressMessage("ReSharper", "ReturnTypeCanBeEnumerable.Global")]
    public IEnumerable<MemoryStream> GetImages()
    {
        // This runs lazily: each PNG is encoded only when the caller reaches that element, and
        // running it again makes new streams.
        foreach (var bitmap in GetGenerationResult().MultipageTemplateImages)
        {
            var stream = new MemoryStream();
            // After Save the stream position is at its end, so readers must seek to zero before
            // reading.
            bitmap.Save(stream, ImageFormat.Png);
            yield return stream;
        }
    }

    /// <summary>
    /// Use it to get MemoryStream of the generated pdf. You Should Dispose stream
    /// </summary>
    public MemoryStream GetPDF()
    {
        Document doc = PdfConverter.CreatePdfFromBitmaps(GetGenerationResult().MultipageTemplateImages);
        var outputStream = new MemoryStream();
        // The position is left where Save stopped, so set it to zero before reading the PDF.
        doc.Save(outputStream);
        return outputStream;
    }
}
