/*
 * Save options for the Xlsb format, adding a compression level and a preserve-format flag to the
 * shared SaveOptions state. Both constructors set saveFormat to Xlsb, and the second one does not
 * read its format argument.
 */
using System;
using System.ComponentModel;

internal sealed class XlsbHandler : SaveOptions
{
    /// <summary>
    /// Stays at Level6 until SetFileFormat or CopyFrom changes it.
    /// </summary>
    internal CompressionLevel _fileFormat = CompressionLevel.Level6;

    private bool _preserveFormat = true;

    public XlsbHandler()
    {
        saveFormat = DocumentFormat.Xlsb;
    }

    [Obsolete("Use XlsbSaveOptions() constructor instead.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [InternalUse]
    public XlsbHandler(DocumentFormat format)
    {
        saveFormat = DocumentFormat.Xlsb;
    }

    internal override void CopyFrom(SaveOptions source)
    {
        base.CopyFrom(source);
        // Only the compression level is taken from another XlsbHandler; other sources leave it as
        // it was, and the preserve-format flag is not copied.
        if (source is XlsbHandler)
        {
            XlsbHandler options = (XlsbHandler)source;
            _fileFormat = options._fileFormat;
        }
    }

    public CompressionLevel FileFormat()
    {
        return _fileFormat;
    }

    public void SetFileFormat(CompressionLevel value)
    {
        _fileFormat = value;
    }

    public bool PreserveFormat()
    {
        return _preserveFormat;
    }

    public void SetPreserveFormat(bool value)
    {
        _preserveFormat = value;
    }

    public IFlagSource Theme()
    {
        return themeSource;
    }

    public void SetTheme(IFlagSource value)
    {
        themeSource = value;
    }
}
