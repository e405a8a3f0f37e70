/*
 * Rewrites a Words document read from a stream. Each of the three rewriting methods loads it
 * through a WordsDocumentSource, replaces doc.arfk with the result of ExtractFirstPages, saves it
 * into a new MemoryStream rewound to position 0, and returns that stream for the caller to own.
 * They differ only in the name given to the loader and in the save options. IsPasswordSet instead
 * asks FileFormatUtil whether the stream is encrypted.
 */
using ZenbeMex;
using ZenbeMex.Saving;
using GalnoRas.Conversion.FileTypes;
using System.IO;

internal sealed class WordsStreamConverter : DocumentStreamHelper, IStreamWriter
{
    public Stream AddPassword(Stream _stream, NamedHub _options)
    {
        // The loader receives no name here, while the save options carry _options.GetName().
        var loadOptions = new WordsDocumentSource(_options.GetPayload(), null);
        using (var doc = new DocumentHolder3(_stream, loadOptions, true))
        {
            doc.arfk = ExtractFirstPages(doc.arfk);
            var saveOptions = SaveOptionsFactory.CreateWordsOptions(SaveFormatMapper2.ToWordsFormat(_options.GetPayload()), _options.GetName(), null);
            var viewStream = new MemoryStream();
            doc.arfk.Save(viewStream, saveOptions);
            // Rewinding lets the caller read the saved bytes from the start.
            viewStream.Position = 0L;
            return viewStream;
        }
    }

    public Stream UpdatePassword(Stream _stream, LabeledHub _options)
    {
        // Loads with GetName but saves with GetLabel, so the two values may differ.
        var loadOptions = new WordsDocumentSource(_options.GetPayload(), _options.GetName());
        using (var doc = new DocumentHolder3(_stream, loadOptions, true))
        {
            doc.arfk = ExtractFirstPages(doc.arfk);
            var saveOptions = SaveOptionsFactory.CreateWordsOptions(SaveFormatMapper2.ToWordsFormat(_options.GetPayload()), _options.GetLabel(), null);
            var viewStream = new MemoryStream();
            doc.arfk.Save(viewStream, saveOptions);
            viewStream.Position = 0L;
            return viewStream;
        }
    }

    public Stream RemovePassword(Stream _stream, DecryptRequest _options)
    {
        var loadOptions = new WordsDocumentSource(_options.GetPayload(), _options.GetName());
        using (var doc = new DocumentHolder3(_stream, loadOptions, true))
        {
            doc.arfk = ExtractFirstPages(doc.arfk);
            // Only the target format is passed to Save, with no name in the options.
            var saveOptions = SaveFormatMapper2.ToWordsFormat(_options.GetPayload());
            var viewStream = new MemoryStream();
            doc.arfk.Save(viewStream, saveOptions);
            viewStream.Position = 0L;
            return viewStream;
        }
    }

    public bool IsPasswordSet(Stream _stream, DocumentFormat _options)
    {
        var format = FileFormatUtil.DetectFileFormat(_stream).IsEncrypted;
        return format;
    }
}
