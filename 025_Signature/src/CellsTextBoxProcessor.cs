/*
 * Adds a text box signature to Excel worksheets. ApplyCellsText has no effect unless the document
 * is a Workbook; it then calls Insert for each selected sheet and raises progress once per sheet.
 * Insert anchors a text box through CellAnchorCalculator. It then copies text, font, shadow,
 * border, fill, rotation and alignment from the options onto the box.
 */
using Aspose.Cells;
using Aspose.Cells.Drawing;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Extensions;
using GalnoRas.Signature.Options;

/// <summary>
/// Класс обрабатывает подписи подпись-текст для потока Excel документа
/// </summary>
internal sealed class CellsTextBoxProcessor : SingletonBase<CellsTextBoxProcessor>, ISignHandler2
{
    /// <summary>
    /// Вставка простой подпись-текст 
    /// </summary>
    public void ApplyCellsText(SigningContext context, SignOptions options)
    {
        CellsSignTextOptions signature = options as CellsSignTextOptions;
        Workbook book = context.GetDocument() as Workbook;
        if (book != null)
        {
            foreach (int index in options.GetPageNumbers(book.Worksheets.Count))
            {
                // Page numbers are 1-based, so number 1 maps to Worksheets[0].
                Worksheet worksheet = book.Worksheets[index - 1];
                this.Insert(worksheet, signature);
                context.RaiseProgress();
            }
        }
    }

    /// <summary>
    /// Вставка текстового поля в лист
    /// </summary>
    private void Insert(Worksheet worksheet, CellsSignTextOptions text)
    {
        PageMargins anchor = CellAnchorCalculator.CalculateCellAnchor(worksheet, text);

        int shapeIndex = worksheet.TextBoxes.Add(anchor.Left(), anchor.Top(), text.Height, text.Width);
        TextBox textBox = worksheet.TextBoxes[shapeIndex];

        // Установка позиции
        textBox.Top = anchor.Right();
        textBox.Left = anchor.Bottom();

        // Установка областей параметров для TextBox
        AutoShapeType autoShapeType = SignFillHelper.ToCellsShapeType(text.ShapeType);
        textBox.AutoShapeType = autoShapeType;
        textBox.Text = text.Text;
        textBox.Placement = PlacementType.FreeFloating;
        // An empty or null font family falls back to the default family. A negative size falls
        // back to the default size, while zero is passed through unchanged. Sizes are truncated,
        // so 10.7 becomes 10.
        textBox.Font.Name = string.IsNullOrEmpty(text.Font.FontFamily) ? SignatureFont.DefaultFontFamily : text.Font.FontFamily;
        textBox.Font.Color = text.ForeColor;
        textBox.Font.Size = (int)(text.Font.FontSize < 0 ? SignatureFont.DefaultFontSize : text.Font.FontSize);

        textBox.Font.IsBold = text.Font.Bold;
        textBox.Font.IsItalic = text.Font.Italic;
        textBox.Font.Underline = text.Font.Underline ? FontUnderlineType.Single : FontUnderlineType.None;
        textBox.Font.IsStrikeout = text.Font.Strikeout;

        // Установка эффектов на для тени
        foreach (SignatureExtension extension in text.Extensions)
        {
            // Every TextShadow writes to the same shadow object, so when several are present the
            // last one in the list wins.
            TextShadow textShadow = extension as TextShadow;
            if (textShadow != null)
            {
                var shadow = textBox.TextOptions.Shadow;
                shadow.Distance = textShadow.Distance;
                shadow.Angle = textShadow.Angle;
                shadow.Color.Color = textShadow.Color;
                shadow.Transparency = textShadow.Transparency;
            }
        }

        // Установка границы
        if (text.BorderVisiblity && text.BorderWeight > 0)
        {
            // The border is set only when it is visible and has a positive weight; otherwise the
            // box keeps its default line. Transparency is applied both to the line and to its
            // solid fill.
            LineFormat lineFormat = textBox.Line;

            // Установка параметров
            lineFormat.DashStyle = text.BorderDashStyle;
            lineFormat.Transparency = text.BorderTransparency;
            lineFormat.Weight = text.BorderWeight;
            lineFormat.FillType = FillType.Solid;
            lineFormat.SolidFill.Color = text.BorderColor;
            lineFormat.SolidFill.Transparency = text.BorderTransparency;
        }

        // Фон
        FillFormat fill = textBox.Fill;
        // Transparency is assigned after the helper runs, so it is the value that remains.
        SignFillHelper.ApplyCellsFill(fill, text);
        fill.Transparency = text.BackgroundTransparency;

        if (text.RotationAngle != 0)
        {
            textBox.RotationAngle = text.RotationAngle;
        }

        // AlignmentMapper converts the alignment values from the options to their Cells
        // equivalents.
        textBox.TextHorizontalAlignment = AlignmentMapper.ToCellsHorizontalAlignment(text.TextHorizontalAlignment);
        textBox.TextVerticalAlignment = AlignmentMapper.ToCellsVerticalAlignment(text.TextVerticalAlignment);
    }
}
