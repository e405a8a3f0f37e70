/*
 * Writes a spreadsheet back as XLSX with the annotations of the current version removed.
 * SaveVersion opens the document's stream with its password, clears every worksheet comment,
 * deletes the shapes tied to the current version's annotations, and restores the cells that
 * text-effect, point and link annotations had changed. It then moves the version marker to the
 * last version key, asks the shared DocumentVersionStore to clear stored versions from the
 * workbook, and saves. The culture and formatter are used only to localize the message of the
 * exception raised when any of these steps fails.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Aspose.Cells;
using GalnoRas.Annotation;
using GalnoRas.Annotation.Exceptions;
using GalnoRas.Annotation.Models;
using GalnoRas.Annotation.Models.AnnotationModels;
using GalnoRas.Annotation.Projects.Cells.Models;
using AnnotationType = GalnoRas.Annotation.Options.AnnotationType;

internal sealed class CellsVersionSaver : IVersionSaver
{
    private readonly CultureInfo culture;
    private readonly ICultureFormatter formatter;

    public CellsVersionSaver(CultureInfo culture, ICultureFormatter formatter)
    {
        this.culture = culture;
        this.formatter = formatter;
    }

    public void SaveVersion(Document document, Stream output, VersionsList versions)
    {
        Aspose.Cells.LoadOptions options = new Aspose.Cells.LoadOptions { Password = document.Password };
        // The try also covers saving, so any failure (a wrong password, a bad page index, a write
        // error) surfaces as CorruptedOrDamagedFileException, with the original exception kept as
        // the inner one.
        try
        {
            using (Workbook workbook = WorkbookLoader2.LoadWorkbook(document.Stream, options))
            {
                ClearComments(workbook);
                // Annotations are read for the version set on entry; only after the workbook has
                // been restored is Version moved to the last key, before the store clears versions
                // and the file is saved.
                List<AnnotationBase> annotations = versions.GetVersion(versions.Version);
                RemoveAnnotationShapes(workbook, annotations);
                RestoreCells(workbook, annotations);
                versions.Version = versions.GetLastVersionKey();
                DocumentVersionStore.GetInstance().ClearStoredVersions(workbook, versions);
                workbook.Save(output, Aspose.Cells.SaveFormat.Xlsx);
            }
        }
        catch (Exception ex)
        {
            throw new CorruptedOrDamagedFileException(formatter.LocalizeWithCulture("CANNOT.OPEN.CELLS", culture), ex);
        }
    }

    private void ClearComments(Workbook workbook)
    {
        foreach (Worksheet worksheet in workbook.Worksheets)
        {
            worksheet.Comments.Clear();
        }
    }

    private void RemoveAnnotationShapes(Workbook workbook, List<AnnotationBase> annotations)
    {
        List<string> shapeNames = new List<string>();
        foreach (AnnotationBase annotation in annotations)
        {
            // Shape names are "sh_" plus the annotation Id's string form; shapes with any other
            // name are kept.
            shapeNames.Add("sh_" + annotation.Id.ToString());
        }
        foreach (Worksheet worksheet in workbook.Worksheets)
        {
            // Matches are gathered first and removed in a second pass, because removing from
            // worksheet.Shapes inside the foreach would change the collection being enumerated.
            List<Aspose.Cells.Drawing.Shape> shapesToRemove = new List<Aspose.Cells.Drawing.Shape>();
            foreach (Aspose.Cells.Drawing.Shape shape in worksheet.Shapes)
            {
                if (shapeNames.Contains(shape.Name))
                {
                    shapesToRemove.Add(shape);
                }
            }
            foreach (Aspose.Cells.Drawing.Shape shape in shapesToRemove)
            {
                worksheet.Comments.RemoveAt(shape.UpperLeftRow, shape.UpperLeftColumn);
                worksheet.Shapes.Remove(shape);
            }
        }
    }

    private int GetPageIndex(int? pageNumber)
    {
        // A null page number maps to 0, the first worksheet.
        return pageNumber.GetValueOrDefault();
    }

    private void RestoreCells(Workbook workbook, List<AnnotationBase> annotations)
    {
        // Runs from last to first, so when two annotations saved the same cell, the state saved by
        // the one earlier in the list is written last and wins.
        for (int i = annotations.Count - 1; i >= 0; i--)
        {
            AnnotationBase annotation = annotations[i];
            int pageIndex = GetPageIndex(annotation.PageNumber);
            if (AnnotationFilters.IsTextEffect(annotation) || annotation.Type == AnnotationType.Point || annotation.Type == AnnotationType.Link)
            {
                Worksheet worksheet = workbook.Worksheets[pageIndex];
                // Every hyperlink on the worksheet is cleared, not only the annotation's own, and
                // this happens even when no saved cell state is present.
                worksheet.Hyperlinks.Clear();
                CellDefaultState[] states = annotation.StateBeforeAnnotation as CellDefaultState[];
                if (states != null)
                {
                    foreach (CellDefaultState state in states)
                    {
                        state.RestoreCell(worksheet);
                    }
                    // Y is the row and X the column of the last saved state; an empty array makes
                    // this index throw IndexOutOfRangeException, which SaveVersion reports as
                    // CorruptedOrDamagedFileException.
                    worksheet.Comments.RemoveAt(states[states.Length - 1].Y, states[states.Length - 1].X);
                }
            }
        }
    }
}
