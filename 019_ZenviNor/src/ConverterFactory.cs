/*
 * Picks a concrete converter for a font's file type; each converter turns a FontProgram into a
 * CadDocument.
 */
using System;

internal abstract class ConverterFactory
{
    public static ConverterFactory Create(FontFileType fileType)
    {
        switch (fileType)
        {
            case FontFileType.Type1: return new DocumentLoader2();
            case FontFileType.TrueType: return new FontConverter2();
            case FontFileType.CFF: return new ObjectLoader2();
            // Any other font file type is rejected with NotSupportedException.
            default: throw new NotSupportedException();
        }
    }

    public abstract CadDocument CreateConverter(FontProgram font);
}
