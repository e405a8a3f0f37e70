/*
 * Loads a spreadsheet with the conversion load options and prepares it for conversion. It checks
 * encryption, builds Aspose.Cells load options, loads the workbook and clears its hidden and
 * password settings. It can also remove hidden sheets, set a default font and auto-fit rows. The
 * encryption flag is detected once from the content, cached, and reused by the password check and
 * GetDocumentInfo. Embedded OLE objects are exposed lazily as named streams. Base disposal is
 * skipped when the load options ask for it.
 */
using Aspose.Cells;
using Aspose.Cells.Drawing;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.Options.Load;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

internal sealed class SpreadsheetDocument : WorkbookProcessor, IEnabledState, IStreamSet
{
    /// <summary>
    /// Null until IsEnabled first runs format detection; afterwards it holds that result, so the
    /// content is not inspected again.
    /// </summary>
    private bool? isEncrypted;

    //Summary:
    // Prepares for convert.
    public override void ApplyLoadOptions ( )
    {
        // The cast throws if the options are not SpreadsheetLoadOptions.
        var spreadsheetLoadOptions = (SpreadsheetLoadOptions)GetOptions ( );

        if (IsEnabled ( ))
        {
            // An encrypted file with a null or empty password fails here, before any load is
            // attempted.
            if (string.IsNullOrEmpty ( spreadsheetLoadOptions.Password ))
            {
                throw new GalnoRas.Conversion.Exceptions.PasswordRequiredException ( spreadsheetLoadOptions.Password );
            }
        }

        // Building these options also registers font substitutes, before the workbook is loaded.
        Aspose.Cells.LoadOptions loadOptions = GetLoadOptions ( spreadsheetLoadOptions );

        // Initialize spreadsheet document with load options
        workbook = LoaderFactory2.LoadWorkbook ( GetContent ( ), loadOptions );

        // Set IsHidden property as false to fix issue with hidden worksheets
        workbook.Settings.IsHidden = false;

        // Set password as empty to fix issue with locked file conversion
        workbook.Settings.Password = string.Empty;

        // Remove hidden worksheets from loaded workbook
        if (spreadsheetLoadOptions.ShowHiddenSheets == false)
        {
            RemoveHidenSheets (  );
        }

        // Set default font name for workbook
        if (!string.IsNullOrEmpty ( spreadsheetLoadOptions.DefaultFont ))
        {
            // The style is fetched, changed and assigned back to DefaultStyle to apply the font.
            var style = workbook.DefaultStyle;
            style.Font.Name = spreadsheetLoadOptions.DefaultFont;
            workbook.DefaultStyle = style;
        }

        // Auto fit rows
        if (spreadsheetLoadOptions.AutoFitRows)
        {
            var autofitterOptions = new AutoFitterOptions ( );
            // OnlyAuto limits fitting to rows whose height is automatic, leaving custom heights
            // alone.
            autofitterOptions.OnlyAuto = true;

            foreach (Worksheet worksheet in GetWorkbook ( ).Worksheets)
            {
                worksheet.AutoFitRows ( autofitterOptions );
            }
        }
    }

    public bool IsEnabled ( )
    {
        if (isEncrypted.HasValue)
            return isEncrypted.Value;

        var formatInfo = Aspose.Cells.FileFormatUtil.DetectFileFormat ( GetContent ( ) );
        isEncrypted = formatInfo.IsEncrypted;

        return isEncrypted.Value;
    }

    //Summary:
    // Retrieves the document information.
    //
    //Returns:
    // foundation document info
    public override IDocumentInfo GetDocumentInfo ( )
    {
        // Calls IsEnabled, so requesting info triggers encryption detection if it has not run yet.
        return new SpreadsheetDocumentInfo ( GetWorkbook ( ), IsEnabled ( ), GetShapesCount ( ), GetHiddenSheetNames ( ) );
    }

    //Summary:
    // Removes the hiden sheets.
    private void RemoveHidenSheets ( )
    {
        // Count is re-read on each pass because removal shrinks the collection.
        for (int index = 0; index < GetWorkbook ( ).Worksheets.Count; index++)
        {
            if (!GetWorkbook ( ).Worksheets[index].IsVisible)
            {
                GetWorkbook ( ).Worksheets.RemoveAt ( index );
                // Stepping back stops the sheet that slid into this slot from being skipped; with
                // sheets A, hidden B, hidden C, removing B at 1 moves C to 1, and the decrement
                // makes the loop check 1 again.
                index--;
            }
        }
    }

    //Summary:
    // Gets the load options.
    //
    //Parameters:
    //   spreadsheetLoadOptions:
    //     The spreadsheet load options.
    //
    //Returns:
    // Load options
    private Aspose.Cells.LoadOptions GetLoadOptions ( SpreadsheetLoadOptions spreadsheetLoadOptions )
    {
        // Auto lets the format be detected from the content rather than fixed here.
        Aspose.Cells.LoadFormat loadFormat = Aspose.Cells.LoadFormat.Auto;
        var loadOpts = new Aspose.Cells.LoadOptions ( loadFormat );

        // A password is set only when one was given.
        if (!string.IsNullOrEmpty ( spreadsheetLoadOptions.Password ))
        {
            loadOpts.Password = spreadsheetLoadOptions.Password;
        }

        loadOpts.CheckExcelRestriction = spreadsheetLoadOptions.CheckExcelRestriction;
        loadOpts.CultureInfo = spreadsheetLoadOptions.CultureInfo;

        SetFontSubstitutes ( spreadsheetLoadOptions );

        return loadOpts;
    }

    private static void SetFontSubstitutes ( SpreadsheetLoadOptions spreadsheetLoadOptions )
    {
        // The null-conditional count is false for a null or empty list. The substitutes go through
        // the static FontConfigs call, not into the returned load options, and each original font
        // gets a one-name substitute list.
        if (spreadsheetLoadOptions.FontSubstitutes?.Count > 0)
        {
            foreach (FontSubstitute fontSubstitute in spreadsheetLoadOptions.FontSubstitutes)
            {
                var originalFontName = fontSubstitute.OriginalFontName;
                Aspose.Cells.FontConfigs.SetFontSubstitutes ( originalFontName, new string[] { fontSubstitute.SubstituteFontName } );
            }
        }
    }

    public IEnumerable<INamedStream> GetShapes ( )
    {
        // The body runs only when the result is enumerated, so the workbook must be loaded by
        // then.
        if (GetWorkbook ( ).Worksheets == null)
        {
            yield break;
        }

        foreach (Worksheet worksheet in GetWorkbook ( ).Worksheets)
        {
            var workSheetShapes = worksheet.Shapes.Where ( shape => shape.IsOle ).ToList ( );

            foreach (var shape in workSheetShapes)
            {
                var ole = (OleObject)shape;
                var objectData = ole.ObjectData;

                // Backslashes are normalized so that the text after the last slash is the file
                // name; for example C:\docs\report.xlsx becomes report.xlsx, and a name with no
                // slash stays whole because LastIndexOf returns -1.
                var fileName = ole.ObjectSourceFullName.Replace ( '\\', '/' );
                fileName = fileName.Substring ( fileName.LastIndexOf ( "/", StringComparison.Ordinal ) + 1 );
                // Each stream wraps the object's data bytes.
                yield return new NamedStreamEntry ( fileName, new MemoryStream ( objectData ) );
            }
        }
    }

    protected override void Dispose ( bool disposing )
    {
        // as yields null for other option types, and base disposal then runs.
        var spreadsheetLoadOptions = GetOptions ( ) as SpreadsheetLoadOptions;

        // When QuavaLiowned is set, base disposal is skipped.
        if (spreadsheetLoadOptions == null || !spreadsheetLoadOptions.QuavaLiowned)
        {
            base.Dispose ( disposing );
        }
    }
}
