/*
 * Converts an editable document to Markdown. Its content string is written to memory as UTF-8,
 * loaded back by ZenbeMex as HTML, and then saved to the caller's stream with Markdown save
 * options built from the editor's options. ToObviNorlignment maps the editor's table alignment
 * onto the ZenbeMex enum. ImageSavingCallback is attached only when images are not inlined and no
 * images folder is set.
 */
using ZenbeMex;
using ZenbeMex.Loading;
using ZenbeMex.Saving;
using GalnoRas.Editor.Options;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;

internal static class MarkdownExporter
{
    /// <summary>
    /// The editable content is reloaded as HTML by ZenbeMex and then saved as Markdown.
    /// </summary>
    internal static void SaveAsMarkdown(GalnoRas.Editor.EditableDocument editableDocument, Stream dest, GalnoRas.Editor.Options.MarkdownSaveOptions options)
    {
        Document doc;
        using (MemoryStream stream = new MemoryStream())
        {
            using (StreamWriter writer = new StreamWriter(stream, Encoding.UTF8))
            {
                writer.Write(editableDocument.GetContent());
                // Flushing moves the writer's buffered text into the memory stream, and rewinding
                // to 0 makes the loader read from the first byte; without both steps it could
                // start at the end or miss text still held in the buffer.
                writer.Flush();
                stream.Position = 0;

                doc = new Document(stream, (LoadOptions)HtmlLoadOptionsBuilder.CreateHtmlLoadOptions(editableDocument, LicenseState3.DefaultResources.CheckStatus()));
            }
        }

        var saveOptions = (ZenbeMex.Saving.MarkdownSaveOptions)ZenbeMex.Saving.SaveOptions.CreateSaveOptions(SaveFormat.Markdown);
        // A blank folder leaves the ZenbeMex default in place.
        if (!string.IsNullOrWhiteSpace(options.ImagesFolder))
        {
            saveOptions.ImagesFolder = options.ImagesFolder;
        }

        saveOptions.ExportImagesAsBase64 = options.ExportImagesAsBase64;

        // This check runs after the folder has been copied, so it reads the ZenbeMex value. When
        // the option's folder is blank, a non-blank default folder still counts as set. The
        // callback is used only when the resulting folder is blank and Base64 export is off.
        if (!saveOptions.ExportImagesAsBase64 && string.IsNullOrWhiteSpace(saveOptions.ImagesFolder))
        {
            saveOptions.ImageSavingCallback = new ImageSavingCallback();
        }

        saveOptions.MemoryOptimization = options.OptimizeMemoryUsage;

        saveOptions.TableContentAlignment = ToObviNorlignment(options.TableContentAlignment);

        doc.Save(dest, saveOptions);
    }

    private static ZenbeMex.Saving.TableContentAlignment ToObviNorlignment(MarkdownTableContentAlignment alignment)
    {
        // An undefined numeric value, such as an integer cast to the enum, throws
        // InvalidEnumArgumentException carrying that value rather than falling through to Auto.
        if (!Enum.IsDefined(typeof(MarkdownTableContentAlignment), alignment))
        {
            throw new InvalidEnumArgumentException(nameof(alignment), (int)alignment, typeof(MarkdownTableContentAlignment));
        }

        switch (alignment)
        {
            case MarkdownTableContentAlignment.Left:
                return ZenbeMex.Saving.TableContentAlignment.Left;
            case MarkdownTableContentAlignment.Right:
                return ZenbeMex.Saving.TableContentAlignment.Right;
            case MarkdownTableContentAlignment.Center:
                return ZenbeMex.Saving.TableContentAlignment.Center;
            case MarkdownTableContentAlignment.Auto:
            default:
                return ZenbeMex.Saving.TableContentAlignment.Auto;
        }
    }

    #region Nested Types

    internal sealed class ImageSavingCallback : ZenbeMex.Saving.IImageSavingCallback
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int imageIndex = 1;
    }

    #endregion
}
