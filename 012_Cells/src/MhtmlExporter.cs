/*
 * Writes a workbook as one MHTML stream. WriteTo forces single, embedded output, derives a files
 * path, renders the HTML through a CodeEmitter wired to an ArchiveEncoder, and lets the encoder
 * write the file sink to the output. Dispose and Close only drop references, so WriteTo must run
 * before either of them.
 */
using System;
using System.Diagnostics;
using System.IO;

internal sealed class MhtmlExporter : WriterBase, IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [Tracked]
    private Workbook workbook;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private HtmlHandler options;

    internal MhtmlExporter(Workbook workbook, SaveOptions saveOptions)
    {
        this.workbook = workbook;
        // With no options, or options of another type, a fresh MHtml HtmlHandler is used; in the
        // second case the given settings are copied in.
        if (saveOptions == null)
        {
            options = new HtmlHandler(DocumentFormat.MHtml);
        }
        else
        {
            options = (object)saveOptions as HtmlHandler;
            if (options == null)
            {
                options = new HtmlHandler(DocumentFormat.MHtml);
                options.CopyFrom(saveOptions);
            }
        }
        options.SetColorProfile((ColorProfile)null);
    }

    public void Dispose()
    {
        workbook = null;
        options = null;
    }

    public void Close()
    {
        workbook = null;
        options = null;
    }

    public void WriteTo(Stream output)
    {
        HtmlHandler handler = options;
        handler.SetSplitOutput(false);
        handler.SetEmbedResources(true);
        // An explicit FilesPath takes precedence over the workbook's source path. A source path is
        // turned into directory, separator, base name and a pooled suffix.
        string sourcePath = string.IsNullOrEmpty(options.FilesPath) ? workbook.GetSourcePath() : options.FilesPath;
        string filesPath;
        if (!string.IsNullOrEmpty(sourcePath))
        {
            filesPath = string.Concat(Path.GetDirectoryName(sourcePath), Path.DirectorySeparatorChar.ToString(), Path.GetFileNameWithoutExtension(sourcePath), StringPool.Lookup(-187822251));
        }
        else
        {
            filesPath = StringPool.Lookup(-187856629);
        }
        options.FilesPath = filesPath;

        ArchiveEncoder encoder = new ArchiveEncoder(options.GetArchiveSettings());
        CodeEmitter emitter = new CodeEmitter(workbook, options) { Context = { Encoder = encoder } };
        emitter.WriteTo((Stream)null);
        emitter.Dispose();
        FileSink sink = (FileSink)(object)options.GetFileSink();
        encoder.Write(output, sink);
    }
}
