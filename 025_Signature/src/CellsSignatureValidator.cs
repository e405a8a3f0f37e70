/*
 * Checks whether the chosen spreadsheet save format can carry a given signature type. A static
 * table, built once in the type initializer, lists for each signature type the Cells save formats
 * it cannot be saved to. Initialize enables the context and looks up that table by this context's
 * signature type. It shows a message naming the format when the save options are Cells options
 * whose format is in the list.
 */
using Aspose.Cells;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;
using System.Collections.Generic;

/// <summary>
/// Cells sign handler
/// </summary>
sealed class CellsSignatureValidator : SignatureSaveContext
{
    /// <summary>
    /// Stores not allowed save file formats for each signature type
    /// </summary>
    internal static readonly Dictionary<SignatureType, List<CellsSaveFileFormat>> FormatsBySignatureType;

    /// <summary>
    /// Keys cover Unknown, Text, Image, Digital, Barcode, QRCode and Stamp. Looking up any other
    /// signature type in Initialize would make the dictionary indexer throw KeyNotFoundException.
    /// </summary>
    static CellsSignatureValidator()
    {
        FormatsBySignatureType = new Dictionary<SignatureType, List<CellsSaveFileFormat>>();

        // Empty lists mean Unknown and Text signatures never trigger the message, whatever the
        // save format.
        FormatsBySignatureType.Add(GalnoRas.Signature.Domain.SignatureType.Unknown, new List<CellsSaveFileFormat>());
        FormatsBySignatureType.Add(GalnoRas.Signature.Domain.SignatureType.Text, new List<CellsSaveFileFormat>());
        FormatsBySignatureType.Add(GalnoRas.Signature.Domain.SignatureType.Image, new List<CellsSaveFileFormat>(new CellsSaveFileFormat[] { CellsSaveFileFormat.CSV }));
        // Digital signatures are barred from nine save formats, the widest list in the table.
        FormatsBySignatureType.Add(GalnoRas.Signature.Domain.SignatureType.Digital, new List<CellsSaveFileFormat>(new CellsSaveFileFormat[] {
            CellsSaveFileFormat.CSV,
            CellsSaveFileFormat.Dif,
            CellsSaveFileFormat.ODS,
            CellsSaveFileFormat.Pdf,
            CellsSaveFileFormat.SVG,
            CellsSaveFileFormat.TIFF,
            CellsSaveFileFormat.Xlam,
            CellsSaveFileFormat.Xlsb,
            CellsSaveFileFormat.XPS,
        }));
        FormatsBySignatureType.Add(GalnoRas.Signature.Domain.SignatureType.Barcode, new List<CellsSaveFileFormat>(new CellsSaveFileFormat[] { CellsSaveFileFormat.CSV }));
        FormatsBySignatureType.Add(GalnoRas.Signature.Domain.SignatureType.QRCode, new List<CellsSaveFileFormat>(new CellsSaveFileFormat[] { CellsSaveFileFormat.CSV }));
        FormatsBySignatureType.Add(GalnoRas.Signature.Domain.SignatureType.Stamp, new List<CellsSaveFileFormat>(new CellsSaveFileFormat[] { CellsSaveFileFormat.CSV }));
    }

    public CellsSignatureValidator(SignatureType signatureType, SaveOptions saveOptions)
        : base(signatureType, saveOptions)
    {
    }

    /// <summary>
    /// Checks sign options
    /// </summary>
    public override void Initialize()
    {
        // The context is enabled before the check, so a barred format only produces a message and
        // does not disable it.
        this.IsEnabled(true);
        if (this.SaveOptions() is CellsSaveOptions)
        {
            CellsSaveOptions cellsSaveOptions = this.SaveOptions() as CellsSaveOptions;
            // Example: an Image signature with FileFormat CSV finds CSV in its list, so the
            // message gets "CSV" as its argument; the same options with a Text signature find an
            // empty list and pass silently.
            if (cellsSaveOptions != null && CellsSignatureValidator.FormatsBySignatureType[this.SignatureType()].Contains(cellsSaveOptions.FileFormat))
                this.ShowMessage(GalnoRas.Signature.ResourceManager.excelFileOnly, new string[] { cellsSaveOptions.FileFormat.ToString() });
        }
    }
}
