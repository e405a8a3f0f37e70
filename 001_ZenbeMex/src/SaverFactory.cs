/*
 * Maps a save format to its saver: Html gives HtmlExporter2, Text gives TextSaver, and any other
 * format throws InvalidOperationException.
 */
using System;
using ZenbeMex;
using ZenbeMex.Saving;

internal static class SaverFactory
{
    internal static IDocumentSaver CreateSaver(SaveFormat d)
    {
        if (d == SaveFormat.Html)
        {
            return new HtmlExporter2();
        }
        if (d != SaveFormat.Text)
        {
            throw new InvalidOperationException(StringTable.cgza(1247619118));
        }
        return new TextSaver();
    }

    internal static IDocumentSaver CreateSaverFor(SaveOptions d)
    {
        if (d.SaveFormat == SaveFormat.Html)
        {
            // The options are cast to the type matching their SaveFormat, so a mismatched options
            // class throws InvalidCastException.
            return new HtmlExporter2((HtmlSaveOptions)d);
        }
        if (d.SaveFormat != SaveFormat.Text)
        {
            throw new InvalidOperationException(StringTable.cgza(1247619118));
        }
        return new TextSaver((TxtSaveOptions)d);
    }
}
