/*
 * Picks the Aspose.Slides save format used when a presentation is written out. ResolveSaveFormat
 * first turns a DocumentFormat2 code into a SaveFormat through FromPresentationFormatCode, then,
 * if the options are PresentationSaveOptions, passes it to MapToSaveFormat, where the user's
 * FileFormat can replace it. Each constructor calls Initialize first, which clears Password and
 * resets FileFormat to Default, so any format given to a constructor is assigned afterwards.
 * FromSourceFormat is a separate mapping from a loaded presentation's source format.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Exceptions;
using System.Runtime.InteropServices;
using Aspose.Slides.Export;
using SaveFormat = Aspose.Slides.Export.SaveFormat;
using SourceFormat = Aspose.Slides.SourceFormat;

namespace GalnoRas.Signature.Options;

/// <summary>
/// Specifies options that describe how to save <see cref="PresentationDocument"/> to the disk.
/// </summary>
[ComVisible(false)]
public class PresentationSaveOptions : SaveOptions
{
    /// <summary>
    /// Default means keep whatever format MapToSaveFormat is given, rather than naming a format of
    /// its own.
    /// </summary>
    private PresentationSaveFileFormat fileFormat;

    /// <summary>
    /// Constructor of PresentationSaveOptions class.
    /// </summary>
    public PresentationSaveOptions()
    {
        Initialize();
    }

    /// <summary>
    /// Constructor of PresentationSaveOptions class with preseting of file format.
    /// </summary>
    /// <param name="fileFormat">The file format.</param>
    public PresentationSaveOptions(PresentationSaveFileFormat fileFormat)
    {
        // Initialize has to run before this assignment, because it sets FileFormat back to Default
        // and would erase the requested format if called after it.
        Initialize();
        FileFormat = fileFormat;
    }

    /// <summary>
    /// Constructor of PresentationSaveOptions class with preseting of overwriting existing file.
    /// </summary>
    /// <param name="overwriteExistingFile">Indicates if existing file should be overwited.</param>
    public PresentationSaveOptions(bool overwriteExistingFile) : base(overwriteExistingFile)
    {
        // The base constructor receives the overwrite flag; Initialize still resets Password and
        // FileFormat afterwards, so the format starts as Default.
        Initialize();
    }

    /// <summary>
    /// Constructor of PresentationSaveOptions class with preseting of file format and indication if existing file should be overwited.
    /// </summary>
    /// <param name="fileFormat">The file format.</param>
    /// <param name="overwriteExistingFile">Indicates if existing file should be overwited.</param>
    public PresentationSaveOptions(PresentationSaveFileFormat fileFormat, bool overwriteExistingFile) : base(overwriteExistingFile)
    {
        Initialize();
        FileFormat = fileFormat;
    }

    #region Properties

    /// <summary>
    /// Gets or sets value specifying the save format of resulting presentation.
    /// </summary>
    public PresentationSaveFileFormat FileFormat
    {
        get => fileFormat;
        set => fileFormat = value;
    }

    #endregion

    #region Internal Methods

    /// <summary>
    /// Sets the starting state shared by all four constructors: an empty password and the Default
    /// format.
    /// </summary>
    internal void Initialize()
    {
        Password = string.Empty;
        FileFormat = PresentationSaveFileFormat.Default;
    }

    /// <summary>
    /// Returns the enum member name, so SaveFormat.Pptx gives "Pptx".
    /// </summary>
    internal static string GetSaveFormatName(Aspose.Slides.Export.SaveFormat saveFormat)
    {
        return saveFormat.ToString();
    }

    /// <summary>
    /// Default and any FileFormat value not matched below leave defaultFormat as the result, since
    /// saveFormat starts out as defaultFormat. Example: FileFormat Pdf with defaultFormat Pptx
    /// returns Pdf, while FileFormat Default with the same input returns Pptx.
    /// </summary>
    internal Aspose.Slides.Export.SaveFormat MapToSaveFormat(Aspose.Slides.Export.SaveFormat defaultFormat)
    {
        var saveFormat = defaultFormat;

        switch (FileFormat)
        {
            case PresentationSaveFileFormat.Default:
                saveFormat = defaultFormat;
                break;
            case PresentationSaveFileFormat.Pps:
                saveFormat = Aspose.Slides.Export.SaveFormat.Pps;
                break;
            case PresentationSaveFileFormat.Ppt:
                saveFormat = Aspose.Slides.Export.SaveFormat.Ppt;
                break;
            case PresentationSaveFileFormat.Pdf:
                saveFormat = Aspose.Slides.Export.SaveFormat.Pdf;
                break;
            case PresentationSaveFileFormat.Xps:
                saveFormat = Aspose.Slides.Export.SaveFormat.Xps;
                break;
            case PresentationSaveFileFormat.Pptx:
                saveFormat = Aspose.Slides.Export.SaveFormat.Pptx;
                break;
            case PresentationSaveFileFormat.Ppsx:
                saveFormat = Aspose.Slides.Export.SaveFormat.Ppsx;
                break;
            case PresentationSaveFileFormat.Tiff:
                saveFormat = Aspose.Slides.Export.SaveFormat.Tiff;
                break;
            case PresentationSaveFileFormat.Odp:
                saveFormat = Aspose.Slides.Export.SaveFormat.Odp;
                break;
            case PresentationSaveFileFormat.Otp:
                saveFormat = Aspose.Slides.Export.SaveFormat.Otp;
                break;
            case PresentationSaveFileFormat.Pptm:
                saveFormat = Aspose.Slides.Export.SaveFormat.Pptm;
                break;
            case PresentationSaveFileFormat.Ppsm:
                saveFormat = Aspose.Slides.Export.SaveFormat.Ppsm;
                break;
            case PresentationSaveFileFormat.Potx:
                saveFormat = Aspose.Slides.Export.SaveFormat.Potx;
                break;
            case PresentationSaveFileFormat.Potm:
                saveFormat = Aspose.Slides.Export.SaveFormat.Potm;
                break;
            case PresentationSaveFileFormat.Html:
                saveFormat = Aspose.Slides.Export.SaveFormat.Html;
                break;
        }

        return saveFormat;
    }

    /// <summary>
    /// Returns save format converted to Aspose.Slides.Export.SaveFormat.
    /// </summary>
    internal static SaveFormat FromSourceFormat(SourceFormat format)
    {
        // Ppt is the result for every source format other than Ppt, Pptx or Odp.
        SaveFormat saveFormat = SaveFormat.Ppt;

        switch (format)
        {
            case SourceFormat.Ppt:
                saveFormat = SaveFormat.Ppt;
                break;
            case SourceFormat.Pptx:
                saveFormat = SaveFormat.Pptx;
                break;
            case SourceFormat.Odp:
                saveFormat = SaveFormat.Odp;
                break;
        }

        return saveFormat;
    }

    internal static SaveFormat FromPresentationFormatCode(DocumentFormat2 format)
    {
        // Pptx is the result for any DocumentFormat2 value not listed in the switch.
        SaveFormat saveFormat = SaveFormat.Pptx;

        switch (format)
        {
            case DocumentFormat2.Ppt:
                saveFormat = SaveFormat.Ppt;
                break;
            case DocumentFormat2.Pptx:
                saveFormat = SaveFormat.Pptx;
                break;
            case DocumentFormat2.Pps:
                saveFormat = SaveFormat.Pps;
                break;
            case DocumentFormat2.Ppsx:
                saveFormat = SaveFormat.Ppsx;
                break;
            case DocumentFormat2.Odp:
                saveFormat = SaveFormat.Odp;
                break;
            case DocumentFormat2.Otp:
                saveFormat = SaveFormat.Otp;
                break;
            case DocumentFormat2.Pptm:
                saveFormat = SaveFormat.Pptm;
                break;
            case DocumentFormat2.Ppsm:
                saveFormat = SaveFormat.Ppsm;
                break;
            case DocumentFormat2.Potx:
                saveFormat = SaveFormat.Potx;
                break;
            case DocumentFormat2.Potm:
                saveFormat = SaveFormat.Potm;
                break;
        }

        return saveFormat;
    }

    /// <summary>
    /// Returns save format object or defaul one.
    /// </summary>
    /// <param name="defaultFormat">The default file format.</param>
    /// <returns>Returns save format.</returns>
    internal static SaveFormat ResolveSaveFormat(SaveOptions saveOptions, DocumentFormat2 defaultFormat)
    {
        // Example: with defaultFormat DocumentFormat2.Ppsx, options of another SaveOptions type or
        // null leave Ppsx, because the as cast yields null; PresentationSaveOptions with
        // FileFormat Default also keeps Ppsx, and with FileFormat Pdf it gives Pdf.
        SaveFormat saveFormat = FromPresentationFormatCode(defaultFormat);
        PresentationSaveOptions presentationSaveOptions = saveOptions as PresentationSaveOptions;
        if (presentationSaveOptions != null)
            saveFormat = presentationSaveOptions.MapToSaveFormat(saveFormat);

        return saveFormat;
    }

    #endregion
}
