/*
 * Holds several internal types that share a file but never call each other. A style bag keeps
 * nullable shape settings, and a table model builds a fixed grid of rows at construction and
 * checks 1-based row and column numbers before reading or replacing cells. A converter turns
 * effective slide paragraph formatting into a CSS declaration block. A text signature verifier
 * searches a word-processing document for matching text in three places in turn: form fields, then
 * shapes on chosen pages or in headers and footers, then a text watermark. Each candidate it
 * compares is recorded into the verify options.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using GalnoRas.Annotation.Models;
using Size = System.Drawing.Size;
using GalnoRas.Signature.Server.Repository.Conversion.Abstractions;
using GalnoRas.Signature.Domain;
using Tables = Aspose.Cells.Tables;
using Aspose.Slides;
using System.Diagnostics;

/// <summary>
/// Each setting is a nullable field with a getter and a setter overload of the same name; null
/// means the value was never set, and nothing here checks ranges or defaults.
/// </summary>
internal sealed class ShapeStyle3
{
    private double? lineWidth;
    private int? alpha;
    private byte? layer;
    private GalnoRas.Annotation.Models.PenStyle? dashStyle;
    private int? left;
    private int? top;
    private string label;
    private double? scale;

    internal double? LineWidth()
    {
        return lineWidth;
    }

    internal void LineWidth(double? value)
    {
        this.lineWidth = value;
    }

    internal int? Alpha()
    {
        return alpha;
    }

    internal void Alpha(int? value)
    {
        this.alpha = value;
    }

    internal byte? Layer()
    {
        return layer;
    }

    internal void Layer(byte? value)
    {
        this.layer = value;
    }

    internal GalnoRas.Annotation.Models.PenStyle? DashStyle()
    {
        return dashStyle;
    }

    internal void DashStyle(GalnoRas.Annotation.Models.PenStyle? value)
    {
        dashStyle = value;
    }

    internal int? Left()
    {
        return left;
    }

    internal void Left(int? value)
    {
        left = value;
    }

    internal int? Top()
    {
        return top;
    }

    internal void Top(int? value)
    {
        this.top = value;
    }

    internal string Label()
    {
        return label;
    }

    internal void Label(string value)
    {
        label = value;
    }

    internal double? Scale()
    {
        return scale;
    }

    internal void Scale(double? value)
    {
        this.scale = value;
    }
}
/// <summary>
/// Keeps a fixed set of rows created in the constructor, addressed by 1-based numbers; two models
/// are equal only when they are the same instance.
/// </summary>
internal sealed class TableModel : IEquatable<TableModel>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<TableRow2> rows;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private TableElement2 observers;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly HtmlDom2 owner;

    /// <summary>
    /// Both counts must be at least 1, so rows is never empty and later reads of rows[0] always
    /// find a row. For example, (3, 2) builds rows 1 to 3, each asked to hold 2 cells.
    /// </summary>
    public TableModel(int rowsCount, int columnsCount)
    {
        if ((rowsCount < 1))
        {
            throw new ArgumentOutOfRangeException("rowsCount", ((object)(rowsCount)), "Row and column numbers are 1-based (start from 1) and thus cannot be 0");
        }

        if ((columnsCount < 1))
        {
            throw new ArgumentOutOfRangeException("columnsCount", ((object)(columnsCount)), "Row and column numbers are 1-based (start from 1) and thus cannot be 0");
        }

        this.rows = new List<TableRow2>((rowsCount));
        int col = 1;
        while ((col <= rowsCount))
        {
            // Each row receives this model and its own 1-based number along with the column count.
            TableRow2 row = TableRow2.Create(((TableModel)(this)), col, columnsCount);
            rows.Add(row);
            col++;
        }
    }

    /// <summary>
    /// Chains to the grid constructor first, so rows exist before the owner is stored.
    /// </summary>
    public TableModel(int rowsCount, int columnsCount, HtmlDom2 owner)
        : this(rowsCount, columnsCount)
    {
        this.owner = owner;
    }

    public int RowCount()
    {
        return rows.Count;
    }

    public int ColumnCount()
    {
        // Reads the first row only; the constructor guarantees that row exists.
        return rows[0].GetCellCount();
    }

    /// <summary>
    /// Accepts negative numbers as well as positive ones; 0 is the only value rejected outright.
    /// </summary>
    public TableRow2 GetRow(int rowNumber)
    {
        if ((rowNumber == 0))
        {
            throw new ArgumentOutOfRangeException("rowNumber", ((object)(rowNumber)), "Row and column numbers are 1-based (start from 1) and thus cannot be 0");
        }

        // Bounds both directions at once: with 5 rows, 6 and -6 both throw, while 5 and -5 pass.
        if ((System.Math.Abs(rowNumber) > rows.Count))
        {
            throw new ArgumentOutOfRangeException("rowNumber", ((object)(rowNumber)), string.Format("Specified row number '{0}' exceeds the number of rows in this table ('{1}')", rowNumber, rows.Count));
        }

        // Если номер положительный - возвращаем строку с соответствующим номером
        // Если он отрицательный - считаем что это строка с конца таблицы. -1 - последняя строка, -2 - предпоследняя итд
        if ((rowNumber > 0))
        {
            return rows[(rowNumber - 1)];
        }

        // Here rowNumber is negative, so with 5 rows -1 gives index 4 and -5 gives index 0.
        return rows[(rows.Count + rowNumber)];
    }

    /// <summary>
    /// Checks the same bounds as GetCell(int, int) and returns a reference tied to this table
    /// without reading any cell.
    /// </summary>
    public CellReference2 GetPosition(int rowNumber, int columnNumber)
    {
        if ((rowNumber < 1))
        {
            throw new ArgumentOutOfRangeException("rowNumber", ((object)(rowNumber)), "Specified row number cannot be lesser then 1");
        }

        if ((columnNumber < 1))
        {
            throw new ArgumentOutOfRangeException("columnNumber", ((object)(columnNumber)), "Specified column number cannot be lesser then 1");
        }

        if ((rowNumber > rows.Count))
        {
            throw new ArgumentOutOfRangeException("rowNumber", ((object)(rowNumber)), string.Format("Specified row number '{0}' exceeds the number of rows in this table ('{1}')", rowNumber, rows.Count));
        }

        if ((columnNumber > rows[0].GetCellCount()))
        {
            throw new ArgumentOutOfRangeException("columnNumber", ((object)(columnNumber)), string.Format("Specified column number '{0}' exceeds the number of columns in this table ('{1}')", columnNumber, rows[0].GetCellCount()));
        }

        return new CellReference2(rowNumber, columnNumber, this);
    }

    /// <summary>
    /// Trusts the reference only after checking that it is initialized and was made for this very
    /// model; column bounds come from the addressed row, not from the first row.
    /// </summary>
    public ICell2 GetCell(CellReference2 position)
    {
        if ((!position.HasValidPosition()))
        {
            throw new ArgumentException("Position is uninitialized", "position");
        }

        // Uses the overloaded operator, which compares references, so a different model with the
        // same shape is rejected.
        if ((position.GetBaseTable() != this))
        {
            throw new ArgumentException("Table model of the specified position doesn't match with this table model");
        }

        if ((position.GetRowNumber() > rows.Count))
        { // это на тот случай, если синхронизация в this.table не сработает
            throw new InvalidOperationException("Internal error - position row number is invalid");
        }

        // Проверяем номер столбца в строке с номером position.Row - таблица может иметь разную кол-во столбцов на строках
        TableRow2 row = rows[(position.GetRowNumber() - 1)];
        if ((position.GetColumnNumber() > row.GetCellCount()))
        { // это на тот случай, если синхронизация в this.table не сработает
            throw new InvalidOperationException("Internal error - position column number is invalid");
        }

        return row[position.GetColumnNumber()]; // ячейка должна быть гарантированно инициализирована
    }

    /// <summary>
    /// Columns are checked against the first row's cell count, and the 1-based column number is
    /// then passed straight to the row indexer.
    /// </summary>
    public ICell2 GetCell(int rowNumber, int columnNumber)
    {
        if ((rowNumber < 1))
        {
            throw new ArgumentOutOfRangeException("rowNumber", ((object)(rowNumber)), "Specified row number cannot be lesser then 1");
        }

        if ((columnNumber < 1))
        {
            throw new ArgumentOutOfRangeException("columnNumber", ((object)(columnNumber)), "Specified column number cannot be lesser then 1");
        }

        if ((rowNumber > rows.Count))
        {
            throw new ArgumentOutOfRangeException("rowNumber", ((object)(rowNumber)), string.Format("Specified row number '{0}' exceeds the number of rows in this table ('{1}')", rowNumber, rows.Count));
        }

        if ((columnNumber > rows[0].GetCellCount()))
        {
            throw new ArgumentOutOfRangeException("columnNumber", ((object)(columnNumber)), string.Format("Specified column number '{0}' exceeds the number of columns in this table ('{1}')", columnNumber, rows[0].GetCellCount()));
        }

        return rows[(rowNumber - 1)][columnNumber];
    }

    public TableRow2 FirstRow()
    {
        return rows[0];
    }

    public TableRow2 LastRow()
    {
        return rows[(rows.Count - 1)];
    }

    /// <summary>
    /// The cell carries its own position, so that position alone decides which slot is replaced;
    /// the cell must also belong to this model.
    /// </summary>
    internal void SetCell(ICell2 cell)
    {
        if ((Validator.IsNull(cell)))
        {
            throw new ArgumentNullException("cell");
        }

        if ((cell.Model() != this))
        {
            throw new ArgumentException("Table model of the specified cell doesn't match with this table model");
        }

        CellReference2 pos = cell.BaseTable();
        if ((pos.GetRowNumber() > rows.Count))
        {
            throw new ArgumentOutOfRangeException("cell", ((object)(pos.GetRowNumber())), string.Format("Specified row number '{0}' exceeds the number of rows in this table ('{1}')", pos.GetRowNumber(), rows.Count));
        }

        pos = cell.BaseTable();
        if ((pos.GetColumnNumber() > rows[0].GetCellCount()))
        {
            pos = cell.BaseTable();
            throw new ArgumentOutOfRangeException("cell", pos.GetColumnNumber(), string.Format("Specified column number '{0}' exceeds the number of columns in this table ('{1}')", pos.GetColumnNumber(), rows[0].GetCellCount()));
        }

        // Goes through GetRow, so a row number of 0 in the cell's position is rejected there with
        // an ArgumentOutOfRangeException.
        TableRow2 row = this.GetRow((pos.GetRowNumber()));
        pos = cell.BaseTable();
        row[pos.GetColumnNumber()] = (cell);
    }

    public HtmlDom2 Owner()
    {
        return owner;
    }

    /// <summary>
    /// The first call creates the element and, if an owner exists, hands it the owner once; later
    /// calls return that same instance.
    /// </summary>
    public TableElement2 Observers()
    {
        if (this.observers == null)
        {
            this.observers = new TableElement2();
            if (this.owner != null)
                ((IQueueHolder)this.observers).__n4b0e83b3c2b0d18fbcac9cf8(this.owner);
        }

        return this.observers;
    }

    /// <summary>
    /// Casting both sides to object makes this a plain reference check and keeps the overloaded ==
    /// from calling itself.
    /// </summary>
    private static bool AreSame(TableModel first, TableModel second)
    {
        return (object)first == (object)second;
    }

    public bool Equals(TableModel other)
    {
        return AreSame(this, other);
    }

    /// <summary>
    /// Null and other runtime types give false before the reference check.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if ((object)this == obj)
        {
            return true;
        }

        if ((obj.GetType() != this.GetType()))
        {
            return false;
        }

        return AreSame(this, (TableModel)obj);
    }

    /// <summary>
    /// Two null operands compare equal; exactly one null compares unequal.
    /// </summary>
    public static bool operator ==(TableModel left, TableModel right)
    {
        return AreSame(left, right);
    }

    public static bool operator !=(TableModel left, TableModel right)
    {
        return !AreSame(left, right);
    }

    /// <summary>
    /// Hashes the rows list instance, which is assigned once in the constructor, so equal models
    /// (the same instance) always hash alike.
    /// </summary>
    public override int GetHashCode()
    {
        if (this.rows == null)
            return 0;
        return this.rows.GetHashCode();
    }
}
/// <summary>
/// Maps raw integer values to display labels; 256 to 260 carry the same labels as 0 to 4 with a
/// "(2)" suffix.
/// </summary>
internal sealed class DriveMode : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> descriptions = new Dictionary<int, string>{
        {0, "Off"},
        {1, "On"},
        {2, "Shoot Only"},
        {3, "Panning"},
        {4, "Dynamic"},
        {256, "Off (2)"},
        {257, "On (2)"},
        {258, "Shoot Only (2)"},
        {259, "Panning (2)"},
        {260, "Dynamic (2)"}
};
}
internal static class ParagraphFormatConverter
{
    /// <summary>
    /// Reads each effective paragraph property, skips those that are NaN, and adds one declaration
    /// per property that is set. Only the alignment check can throw.
    /// </summary>
    internal static DeclarationBlock ConvertParagraphFormat(IParagraphFormatEffectiveData format, IBasePortionFormat portionFormat)
    {
        DeclarationBlock rv = new DeclarationBlock();

        // alignment
        switch (format.Alignment)
        {
            // NotDefined, Distributed and JustifyLow add no text-align declaration; any value not
            // listed throws.
            case global::Aspose.Slides.TextAlignment.NotDefined:
                break;
            case global::Aspose.Slides.TextAlignment.Left:
                rv.SetDeclaration(CssTextAlign.Left);
                break;
            case global::Aspose.Slides.TextAlignment.Right:
                rv.SetDeclaration(CssTextAlign.aonv);
                break;
            case global::Aspose.Slides.TextAlignment.Center:
                rv.SetDeclaration(CssTextAlign.Center);
                break;
            case global::Aspose.Slides.TextAlignment.Justify:
                rv.SetDeclaration(CssTextAlign.Justify);
                break;
            case global::Aspose.Slides.TextAlignment.Distributed:
            case global::Aspose.Slides.TextAlignment.JustifyLow:
                break;
            default:
                throw new ArgumentOutOfRangeException("Alignment", "Internal error - Element has unknown type");
        }

        // spacing before
        if (format.SpaceBefore > 0)
        {
            // Prefers the portion format's font height; when the portion format is null or its
            // height is NaN, the paragraph's default portion format supplies the height instead.
            float fontHeight = portionFormat != null && !float.IsNaN(portionFormat.FontHeight)
                ? portionFormat.FontHeight
                : ((IBasePortionFormatEffectiveData)format.DefaultPortionFormat).FontHeight;
            rv.SetDeclaration(new CssPropertyValue<FontSize2>(FontSize2.FromLength(CssLength2.aasg(fontHeight, CssLength2.Unit.Twips)), false));
            rv.SetDeclaration(MarginTopValue.FromRawValue(CssLength2.aasg(format.SpaceBefore * fontHeight / 100, CssLength2.Unit.Twips)));
        }
        else if (!float.IsNaN(format.SpaceBefore))
        {
            rv.SetDeclaration(MarginTopValue.FromRawValue(CssLength2.aasg(format.SpaceBefore * -1, CssLength2.Unit.Twips)));
        }

        // spacing after
        if (format.SpaceAfter > 0)
        {
            float fontHeight = portionFormat != null && !float.IsNaN(portionFormat.FontHeight)
                ? portionFormat.FontHeight
                : ((IBasePortionFormatEffectiveData)format.DefaultPortionFormat).FontHeight;
            rv.SetDeclaration(new CssPropertyValue<FontSize2>(FontSize2.FromLength(CssLength2.aasg(fontHeight, CssLength2.Unit.Twips)), false));
            rv.SetDeclaration(MarginBottomValue.FromCssValue(CssLength2.aasg(format.SpaceAfter * fontHeight / 100, CssLength2.Unit.Twips)));
        }
        else if (!float.IsNaN(format.SpaceAfter))
        {
            rv.SetDeclaration(MarginBottomValue.FromCssValue(CssLength2.aasg(format.SpaceAfter * -1, CssLength2.Unit.Twips)));
        }

        // margins
        if (!float.IsNaN(format.MarginRight))
        {
            rv.SetDeclaration(MarginRightValue.Create(CssLength2.aasg(format.MarginRight, CssLength2.Unit.Twips)));
        }

        if (!float.IsNaN(format.MarginLeft))
        {
            rv.SetDeclaration(LeftMarginValue.FromTerm(CssLength2.aasg(format.MarginLeft, CssLength2.Unit.Twips)));
        }

        // indent
        if (!float.IsNaN(format.Indent))
        {
            rv.SetDeclaration(CssTextIndent.FromLength(CssLength2.aasg(format.Indent, CssLength2.Unit.Twips)));
        }

        // line spacing
        if (!float.IsNaN(format.SpaceWithin))
        {
            rv.SetDeclaration(format.SpaceWithin < 0 ? LineHeight.FromLength(CssLength2.aasg(format.SpaceWithin * -1, CssLength2.Unit.Twips)) : LineHeight.FromLength(CssLength2.aasg(format.SpaceWithin / 100, CssLength2.Unit.None)));
        }

        return rv;
    }
}

/// <summary>
/// Checks a word-processing document for text signatures and records every comparison it makes into
/// the text verify options.
/// </summary>
internal sealed class TextSignatureVerifier : TypeCache<TextSignatureVerifier>, ISignatureVerifier
{
    /// <summary>
    /// Returns false straight away if the bound document is not the expected document type or the
    /// options are not text verify options. Otherwise it searches form fields only, or shapes and
    /// then the watermark.
    /// </summary>
    public bool Verify(StyleSourceBinding binding, GalnoRas.Signature.Options.VerifyOptions options)
    {
        var isValid = default(bool);
        var doc = binding.GetDocument().__nd86e15a59ac4ef4e4f32b8bb() as ZenbeMex.Document;
        var txtVerOptions = options as GalnoRas.Signature.Options.TextVerifyOptions;
        if (doc == null || txtVerOptions == null) return false;

        // Form-field mode is chosen when a field title is given or a field type is set; in that
        // mode the general page search never runs.
        var restrictToFormField = !string.IsNullOrEmpty(txtVerOptions.FormTextFieldTitle) || txtVerOptions.FormTextFieldType.HasValue;
        var formFieldFoundInSignatures = false;
        // Progress is raised once before scanning starts; inside the loops, a false return from
        // this call stops the scan early.
        binding.RaiseProcessProgress();
        if (restrictToFormField)
        {
            // check form field type
            foreach (ZenbeMex.Markup.StructuredDocumentTag formField in doc.GetChildNodes(ZenbeMex.NodeType.StructuredDocumentTag, true))
            {
                // The flag is reset for each field. Once any earlier field has produced a match,
                // later fields skip comparison, but the loop still raises progress for them.
                isValid = true;

                if (formFieldFoundInSignatures)
                {
                    isValid = false;
                }

                // Only plain-text and rich-text tags are ever compared; other tag kinds are always
                // skipped.
                if (isValid && formField.SdtType != ZenbeMex.Markup.SdtType.PlainText && formField.SdtType != ZenbeMex.Markup.SdtType.RichText)
                {
                    isValid = false;
                }

                // AllTextTypes means no type filter. Otherwise a PlainText or RichText request
                // must match the tag's own kind.
                if (isValid && txtVerOptions.FormTextFieldType.HasValue && (txtVerOptions.FormTextFieldType.Value != FormTextFieldType.AllTextTypes))
                {
                    if (txtVerOptions.FormTextFieldType.Value == FormTextFieldType.PlainText && formField.SdtType != ZenbeMex.Markup.SdtType.PlainText)
                    {
                        isValid = false;
                    }

                    if (txtVerOptions.FormTextFieldType.Value == FormTextFieldType.RichText && formField.SdtType != ZenbeMex.Markup.SdtType.RichText)
                    {
                        isValid = false;
                    }
                }

                // check form field name
                if (isValid && !string.IsNullOrEmpty(txtVerOptions.FormTextFieldTitle))
                {
                    if (formField.Title != txtVerOptions.FormTextFieldTitle)
                    {
                        isValid = false;
                    }
                }

                if (isValid)
                {
                    // Each run is compared on its own. Every result is imported into the options
                    // whether or not it matched, and any visible result marks the field search as
                    // found.
                    foreach (ZenbeMex.Run run in formField.GetChildNodes(ZenbeMex.NodeType.Run, true))
                    {
                        var compareResult = BarcodeVerifier2.MatchText(run.Text, txtVerOptions.Text, txtVerOptions.MatchType, null);
                        compareResult.Implementation(TextSignatureImplementation.FormField);
                        txtVerOptions.ImportSignature(compareResult);
                        if (compareResult.Visible())
                        {
                            formFieldFoundInSignatures = true;
                        }
                    }
                }
                if (!binding.RaiseProcessProgress()) break;
            }

            // True only if at least one run in a qualifying field gave a visible match.
            txtVerOptions.SetValid(formFieldFoundInSignatures);
            return txtVerOptions.IsValid;
        }
        else
        {
            // Set to false first, so if no pages are selected for checking, the method later
            // returns false.
            txtVerOptions.SetValid(false);
        }

        #region General approach

        // Шаг 1. Определим страницы с таким текстом
        var pageCount = doc.PageCount;
        // If the options give no page indexes (null or empty), the shape search is skipped and the
        // earlier false is returned.
        var pageIndexWithText = txtVerOptions.GetPageIndexes(pageCount);
        {
            var pageCountWithText = default(int);
            if (pageIndexWithText != null && pageIndexWithText.Count > 0)
            {
                pageCountWithText = pageIndexWithText.Count;
                // The layout collector gives each shape's starting page, which is then matched
                // against the remaining page indexes.
                ZenbeMex.Layout.LayoutCollector layoutCollector = new ZenbeMex.Layout.LayoutCollector(doc);

                foreach (ZenbeMex.Drawing.Shape shape in doc.GetChildNodes(ZenbeMex.NodeType.Shape, true))
                {
                    // получим номер страницы
                    var shapePageIndex = layoutCollector.GetStartPageIndex(shape);
                    // With the default shape position, a shape on a page still in the set is
                    // searched. Its first visible match removes that page and stops reading the
                    // shape's runs.
                    if (txtVerOptions.ShapePosition == ShapePosition.Default && pageIndexWithText.Contains(shapePageIndex))
                    {
                        foreach (ZenbeMex.Run run in shape.GetChildNodes(ZenbeMex.NodeType.Run, true))
                        {
                            var compareResult = BarcodeVerifier2.MatchText(run.Text, txtVerOptions.Text, txtVerOptions.MatchType, null);
                            compareResult.SetBoundsFromCellsShape(shape);
                            compareResult.Implementation(TextSignatureImplementation.Native);
                            txtVerOptions.ImportSignature(compareResult);
                            if (compareResult.Visible())
                            {
                                pageIndexWithText.Remove(shapePageIndex);
                                break;
                            }
                        }
                    }
                    else if (shape.GetAncestor(ZenbeMex.NodeType.HeaderFooter) != null)
                    {
                        foreach (ZenbeMex.Run run in shape.GetChildNodes(ZenbeMex.NodeType.Run, true))
                        {
                            var compareResult = BarcodeVerifier2.MatchText(run.GetText(), txtVerOptions.Text, txtVerOptions.MatchType, null);
                            compareResult.SetBoundsFromCellsShape(shape);
                            compareResult.Implementation(TextSignatureImplementation.Native);
                            txtVerOptions.ImportSignature(compareResult);
                            if (compareResult.Visible())
                            {
                                pageIndexWithText.Clear();
                                break;
                            }
                        }
                    }
                    if (!binding.RaiseProcessProgress()) break;
                }

                // Шаг 1.3. Если удалось удалить все страницы - это означает, что сопоставление было полным
                txtVerOptions.SetValid(txtVerOptions.HasPageSelection() ? pageIndexWithText.Count == 0 : pageIndexWithText.Count < pageCountWithText);
                // The watermark check runs only when the shape search did not already succeed.
                txtVerOptions.SetValid(txtVerOptions.IsValid ? txtVerOptions.IsValid : VerifyWatermark(binding, doc, txtVerOptions));
            }

            return txtVerOptions.IsValid;
        }
        #endregion
    }

    /// <summary>
    /// Matches only when the options ask for the watermark implementation and the document's
    /// watermark type is Text. The text to compare comes from the first native text signature meta
    /// info with the watermark implementation in the binding's signature collection, and an empty
    /// text returns false.
    /// </summary>
    private bool VerifyWatermark(StyleSourceBinding binding, ZenbeMex.Document document, GalnoRas.Signature.Options.TextVerifyOptions options)
    {
        // signature on the background
        var withText = TextSignatureImplementation.Watermark;
        var watermarkText = "";
        var watermarkType = WatermarkOptionsHelper.GetWatermarkType(document);
        if (options.SignatureImplementation == withText && watermarkType == ZenbeMex.WatermarkType.Text)
        {
            // try to find background signature in metaInfo
            foreach (var metaInfo in binding.GetSignatureCollection().Signatures)
            {
                var textSignatureMetaInfo = metaInfo as GalnoRas.Signature.Domain.Signatures.MetaInfo.TextSignatureMetaInfo;
                if (textSignatureMetaInfo != null &&
                    (textSignatureMetaInfo.Native && textSignatureMetaInfo.SignatureImplementation == withText))
                {
                    watermarkText = textSignatureMetaInfo.Text;
                    break;
                }
            }

            if (string.IsNullOrEmpty(watermarkText))
            {
                return false;
            }
            else
            {
                // The meta info text is compared against the requested text, and the result is
                // recorded in the options before its visibility is returned.
                var compareResult = BarcodeVerifier2.MatchText(watermarkText, options.Text, options.MatchType, null);
                compareResult.Implementation(TextSignatureImplementation.Watermark);
                options.ImportSignature(compareResult);
                return compareResult.Visible();
            }
        }
        return false;
    }

    /// <summary>
    /// Returns false for every input without reading its arguments.
    /// </summary>
    public bool VerifyAt(StyleSourceBinding binding, int index, object source, GalnoRas.Signature.Options.VerifyOptions options)
    {
        return false;
    }
}
