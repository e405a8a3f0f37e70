/*
 * Lays out an answer-grid table on an OMR form and registers its drawing: a wide label column,
 * then one narrow column per answer, an optional title row, an optional header row naming the
 * answers, and one row of bubbles per question. Allocate drives the layout. It splits the width
 * into columns, then stacks the title, header and question rows along the movement vector's
 * primary axis, calling BasicAssign after each row to move the shared column rectangles below it.
 * Each visible element is added to the coordinate map and painted only from its
 * OnSuccessfullValidation handler. The header is processed before the questions because it fills
 * the answer names the bubbles use.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;
using System.Linq;
using Aspose.OMR.Generation;
using Aspose.OMR.Generation.Config;
using Aspose.OMR.Generation.Config.Attributes;
using Aspose.OMR.Generation.Config.Elements.Table;
using Aspose.OMR.Generation.Config.Enums;
using Aspose.OMR.Generation.CoordinateMapping;
using Aspose.OMR.Generation.Designers;
using Aspose.OMR.Generation.MovementVectors;

/// <summary>
/// MovementVector maps the layout onto the page: rows stack along its primary axis and columns are
/// split along its secondary axis.
/// </summary>
internal sealed class TableDesigner : BaseElementDesigner
{
    private readonly TableConfig _table;
    private readonly Graphics _graphics;
    private readonly TemplateCreator _templateCreator;
    private readonly DefaultSetter _defaultSetter;
    private readonly PageRendererBase _resultCreator;
    private readonly DesignDirector _designDirector;

    /// <summary>
    /// Index 0 is the question label column and indices 1..n hold one column per answer;
    /// BasicAssign rewrites their primary position so they sit at the next free row.
    /// </summary>
    private Rectangle[] _columns;
    /// <summary>
    /// Copies of the columns that BasicAssign stretches over every row placed so far; Allocate
    /// draws indices 1 and up as column separators.
    /// </summary>
    private Rectangle[] _empty;
    /// <summary>
    /// Index 0 is the header text over the label column; index i names the bubbles in column i.
    /// </summary>
    private string[] _answers;
    private Pen _borderPen;
    private GlobalPageSettings _globalPageSettings;

    public TableDesigner(
        BaseMovementVector movementVector, 
        TableConfig table, 
        Graphics graphics,
        TemplateCreator templateCreator,
        DefaultSetter defaultSetter,
        PageRendererBase resultCreator,
        DesignDirector designDirector,
        GlobalPageSettings globalPageSettings) : base(movementVector)
    {
        _designDirector = designDirector;
        _table = table;
        _graphics = graphics;
        _templateCreator = templateCreator;
        _defaultSetter = defaultSetter;
        _resultCreator = resultCreator;
        // Black pen 8 units wide, used for the outer table border, the title border or bottom
        // line, and the column separators.
        _borderPen = new Pen(Color.Black, 8);
        _globalPageSettings = globalPageSettings;
    }

    private TableConfig GetTable() => _table;

    private Graphics GetGraphics() => _graphics;

    private TemplateCreator GetTemplateCreator() => _templateCreator;

    private DefaultSetter GetDefaultSetter() => _defaultSetter;

    private PageRendererBase GetResultCreator() => _resultCreator;

    private DesignDirector GetDesignDirector() => _designDirector;

    private Rectangle[] GetColumns() => _columns;

    private void SetColumns(Rectangle[] columns) => _columns = columns;

    private Rectangle[] GetEmpty() => _empty;

    private void SetEmpty(Rectangle[] empty) => _empty = empty;

    private string[] GetAnswers() => _answers;

    private void SetAnswers(string[] answers) => _answers = answers;

    private Pen GetBorderPen() => _borderPen;

    private void SetBorderPen(Pen pen) => _borderPen = pen;

    /// <summary>
    /// Returns the child map that holds every table graphic; cursor grows over everything placed,
    /// while excelRect is reset to the header when one exists.
    /// </summary>
    internal override CoordinateMap Allocate(CoordinateMap allocated)
    {
        Current = CoordinateMap.FromParent(allocated);
        var cursor = MovementVector.GetStartCursor(Current.GetMaxSize());
        var excelRect = cursor;
        // The columns must exist before the title, header and question steps, which all read them.
        DrawQuestionColumns(cursor);

        var title = GetTable().Children.FirstOrDefault(a => a is TableTitleConfig);
        if (title is not null)
        {
            InitializeTitle(title as TableTitleConfig, out var titleRect);
            cursor = cursor.AssertIncluded(titleRect);
            // cloneToEmpty is true only here, so the separator rectangles restart below the title
            // instead of covering it.
            BasicAssign(cursor, true);
        }

        var header = GetTable().Children.FirstOrDefault(add => add is TableHeaderConfig);
        if (header is not null)
        {
            InitializeHeader(header as TableHeaderConfig, out var headerRect);
            cursor = cursor.AssertIncluded(headerRect);
            // Restarting excelRect at the header keeps the title outside the thick outer border.
            excelRect = headerRect;
            BasicAssign(cursor, false);
        }

        var questions = GetTable().Children.Where(a => a is QuestionConfig).ToList();
        for (var i = 0; i < questions.Count; i++)
        {
            InitializeQuestion(questions[i].Name, i, out var questionRect);
            cursor = cursor.AssertIncluded(questionRect);
            excelRect = excelRect.AssertIncluded(questionRect);
            // Passing the row itself, not the cursor, moves the columns to just past this question
            // row.
            BasicAssign(questionRect, false);
        }

        var border = Current.AddGraphic(nameof(border), excelRect);
        border.OnSuccessfullValidation += rectangle => GetGraphics().DrawRectangle(GetBorderPen(), rectangle);

        // Starts at 1, so no separator is drawn for the label column.
        for (var i = 1; i < GetEmpty().Length; i++)
        {
            var column = Current.AddGraphic(nameof(column), GetEmpty()[i]);
            column.OnSuccessfullValidation += DrawColumn;
        }

        return Current;
    }

    /// <summary>
    /// Falls back to A, B, C when the table declares no answers or the header has no children.
    /// DrawQuestionColumns has already run and treated a zero count as two answer columns, so there
    /// are then three columns (label plus two) and three names.
    /// </summary>
    private void InitializeAnswers(List<BaseConfig> children)
    {
        if (GetTable().AnswersCount == 0 || children.Count == 0)
        {
            GetTable().AnswersCount = 3;
            SetAnswers(new [] { "A", "B", "C" });
            return;
        }

        SetAnswers(children.Select(o => o.Name).ToArray());
    }

    /// <summary>
    /// Takes the last point of reference and sets each column's primary coordinate to it, then
    /// extends the matching separator to include that point. For example, a row ending at primary
    /// 500 moves every column to 500 and stretches the separators down to 500.
    /// </summary>
    private void BasicAssign(Rectangle reference, bool cloneToEmpty)
    {
        var last = MovementVector.GetLastPoint(reference);
        for (var i = 0; i < GetColumns().Length; i++)
        {
            GetColumns()[i].Location = MovementVector.SetPrimaryAxis(GetColumns()[i].Location, last);
            if (cloneToEmpty)
            {
                // Rectangle is a struct, so this stores a copy and later column moves do not
                // affect it.
                GetEmpty()[i] = GetColumns()[i]; //Clone
            }

            GetEmpty()[i] = GetEmpty()[i].AssertIncluded(last);
        }
    }

    private void InitializeHeader(TableHeaderConfig header, out Rectangle header2)
    {
        // Primary value 40 is the padding applied on each side of the header text in CreateAnswer.
        var headerHeight = new Size();//Empty
        headerHeight = MovementVector.SetPrimaryAxis(headerHeight, 40);
        var headerFont = TextStyle.FromTableHeaderConfig(header).CreateFont();

        var style = BorderAttributes.FromTableHeader(header);
        InitializeAnswers(header.Children);

        // Starts the header rectangle as the union of all columns so it spans the full table
        // width.
        header2 = this.GetColumns().ToList().AssertIncluded();
        var textSize = Size.Empty;
        // The first pass finds the tallest wrapped answer text, so every header cell gets the same
        // height.
        for (var i = 0; i < GetAnswers().Length; i++)
        {
            var column = GetColumns()[i];
            var size =
                MovementVector.SplitTextIntoLines(GetGraphics(), GetAnswers()[i], headerFont,
                    column.Size, _globalPageSettings.LongWordHandling, out _);
            textSize = MovementVector.MaxPrimaryAxis(textSize, size);
        }

        // Zeroing the secondary part leaves only the shared height for CreateAnswer to apply.
        textSize = MovementVector.SetSecondaryAxis(textSize, 0);
        for (var i = 0; i < GetAnswers().Length; i++)
        {
            CreateAnswer(GetAnswers()[i], i, headerFont, headerHeight, textSize, out var headerCell);
            header2 = header2.AssertIncluded(headerCell);
        }

        //Create row border box!
        var fullHeader = Current.AddGraphic(nameof(fullHeader), header2);
        fullHeader.OnSuccessfullValidation += rectangle =>
        {
            BorderDrawing.DrawBorder(GetGraphics(), rectangle, style);
        };
    }

    /// <summary>
    /// Builds one header cell: column idx at the shared text height plus padding, with the wrapped
    /// text centered along the primary axis and drawn one line per section.
    /// </summary>
    private void CreateAnswer(string text, int idx, Font headerFont, Size headerHeight, Size textSize, out Rectangle headerCell)
    {
        headerCell = GetColumns()[idx];
        headerCell.Size = MovementVector.SetPrimaryAxis(headerCell.Size, textSize);
        // Adds 40 before and 40 after; text 30 high gives a cell 110 high.
        headerCell.Size = MovementVector.UpdatePrimaryAxis(headerCell.Size, MovementVector.GetPrimaryValue(headerHeight) * 2);//Double top and bottom padding.

        var border = MovementVector.GetPrimaryValue(headerHeight);
        var square = MovementVector.AddPadding(headerCell, 0, 0, border, border);
        // With the primary size zeroed, only the cell's width constrains the line wrapping.
        var changedSize = MovementVector.SetPrimaryAxis(square.Size, 0);
        var constrainedSize = MovementVector.SplitTextIntoLines(GetGraphics(), text, headerFont, changedSize,
            _globalPageSettings.LongWordHandling, out var lines);
        
        var suggested = MovementVector.GetStartPoint(square);
        var centeredSquare = MovementVector.Rectangle(suggested, constrainedSize);
        // Centers the text block inside the full cell along the primary axis.
        centeredSquare = MovementVector.AlignChildPrimary(headerCell, centeredSquare, VerticalAlignment.Center);

        // Get text size and divide the grid into sections based on the number of lines
        var sections = MovementVector.DivideIntoPrimarySections(centeredSquare, lines.Count);
        for (var i = 0; i < lines.Count; i++)
        {
            var line = lines[i];
            var answerCell = Current.AddGraphic(nameof(answerCell), sections[i]);
            answerCell.OnSuccessfullValidation += rectangle =>
            {
                MovementVector.DrawString(GetGraphics(), line, headerFont, GetDefaultSetter().TextBrush, rectangle,
                    MovementVector.GetStringFormat(AlignmentEnum.Center));
            };
        }
    }

    /// <summary>
    /// The title spans from the first to the last column. Its height is the wrapped text height
    /// plus 40, and the text is inset by 20 on both axes.
    /// </summary>
    private void InitializeTitle(TableTitleConfig titleRow, out Rectangle titleRect)
    {
        var left = GetColumns()[0];
        var right = GetColumns()[^1];
        titleRect = left.AssertIncluded(right);
        var titleFont = TextStyle.FromTableTitleConfig(titleRow).CreateFont();
        var titleTextBrush = new SolidBrush(Color.FromName(titleRow.Color.ToString()));
        var titleTextSize = MovementVector.SplitTextIntoLines(GetGraphics(), titleRow.Name, titleFont, titleRect.Size,
            _globalPageSettings.LongWordHandling, out var titleLines);
        // Text 60 high yields a title 100 high.
        var titleHeight = MovementVector.UpdatePrimaryAxis(titleTextSize, 40);
        titleRect.Size = MovementVector.SetPrimaryAxis(titleRect.Size, titleHeight);
        var titleBackgroundBrush = new SolidBrush(Color.FromName(titleRow.BackgroundColor.ToString()));
        var titleRectangle = Current.AddGraphic(nameof(titleRectangle), titleRect);
        // Fill and border are painted in one handler, so their order is fixed.
        titleRectangle.OnSuccessfullValidation += rectangle =>
        {
            var style = BorderAttributes.FromTableTitle(titleRow);
            // The fill is drawn first so the border drawn after it in the same callback stays visible.
            GetGraphics().FillRectangle(titleBackgroundBrush, rectangle);
            BorderDrawing.DrawBorder(GetGraphics(), rectangle, style);
        };

        var startTitlePoint = MovementVector.GetStartPoint(titleRect);
        startTitlePoint = MovementVector.Offset(startTitlePoint, 20, 20);
        var titleLineRect = MovementVector.Rectangle(startTitlePoint, titleTextSize);
        // Get text size and divide the grid into sections based on the number of lines
        var titleSections = MovementVector.DivideIntoPrimarySections(titleLineRect, titleLines.Count);

        for (var i = 0; i < titleLines.Count; i++)
        {
            var titleLine = titleSections[i];
            var titleLineText = titleLines[i];
            var titleLineDisplayRect = Current.AddGraphic(nameof(titleLineDisplayRect), titleLine);
            titleLineDisplayRect.OnSuccessfullValidation += rectangle =>
            {
                MovementVector.DrawString(GetGraphics(), titleLineText, titleFont, titleTextBrush, rectangle,
                    new StringFormat());
            };
        }

        // Always added to the map; it is only drawn when a border type is set.
        var lineBorder = Current.AddGraphic(nameof(lineBorder), titleRect);
        if (titleRow.BorderType != TableBorderType.None)
        {
            lineBorder.OnSuccessfullValidation += rectangle => { GetGraphics().DrawRectangle(GetBorderPen(), rectangle); };
        }
        else
        {
            // With no border type, this second handler on titleRectangle runs after the fill and
            // draws only a bottom line under the title.
            titleRectangle.OnSuccessfullValidation += rect =>
            {
                MovementVector.GetBottomLine(rect, out var start, out var end);
                GetGraphics().DrawLine(GetBorderPen(), start, end);
            };
        }
    }

    /// <summary>
    /// Splits the width into 12 slices: the label column gets 12 minus the answer count, and each
    /// answer column gets one. Width 1210 with 4 answers gives slice 100, label 800 and four
    /// columns of 100, with the last one stretched to 1210.
    /// </summary>
    private void DrawQuestionColumns(Rectangle rectangle)
    {
        // An answer count of zero is laid out as two answer columns.
        var totalColumns = GetTable().AnswersCount == 0 ? 2 : GetTable().AnswersCount;
        const int gridtotal = 12; //12 inr columns
        var remainingColumns = gridtotal - totalColumns;
        Rectangle cell;
        // Integer division; the remainder is absorbed by stretching the last column.
        var widthSliceSize = MovementVector.GetSecondaryValue(rectangle.Size) / 12;
        SetColumns(new Rectangle[totalColumns + 1]);

        var start = MovementVector.GetStartPoint(rectangle);
        var end = MovementVector.GetLastPoint(rectangle);
        var width = widthSliceSize * remainingColumns;
        var spread = MovementVector.SetSecondaryAxis(Size.Empty, width);
        // The columns start with zero primary size; row heights are set later by each row.
        var createTableHeader = MovementVector.Rectangle(start, spread);
        GetColumns()[0] = createTableHeader;
        for (var i = 1; i <= totalColumns; i++)
        {
            var prev = GetColumns()[i - 1];
            var prevEnd = MovementVector.GetLastPoint(prev);
            var mySize = MovementVector.SetSecondaryAxis(Size.Empty, widthSliceSize);
            cell = MovementVector.Rectangle(prevEnd, mySize);
            if (i == totalColumns)//Last one
            {
                // The last column is stretched to the rectangle's far edge.
                cell = cell.AssertIncluded(end);
            }

            GetColumns()[i] = cell; // Shift to the right
        }

        SetEmpty(new Rectangle[GetColumns().Length]);
        // The separators start as exact copies of the columns.
        Array.ConstrainedCopy(GetColumns(), 0, GetEmpty(), 0, GetColumns().Length);
    }

    /// <summary>
    /// Builds one question row: the wrapped label in column 0 sets the row height, and then one
    /// bubble is centered in each answer column. The out cursor returns the row spanning every
    /// column.
    /// </summary>
    private void InitializeQuestion(
        string label,
        int idx,
        out Rectangle cursor)
    {
        BubbleGroup component;
        Rectangle question = GetColumns()[0];
        var prev = question;
        // Takes 80 off the width (40 on each side, matching the AddPadding below) before wrapping
        // the label.
        prev.Size = MovementVector.UpdateSecondaryAxis(prev.Size,  -80);
        prev.Size = MovementVector.SplitTextIntoLines(GetGraphics(), label,
            GetDefaultSetter().TextFont, prev.Size, _globalPageSettings.LongWordHandling, out var lines);
        prev.Size = MovementVector.UpdatePrimaryAxis(prev.Size, 80);
        // Only the primary size is copied, so the row keeps the full label-column width.
        question.Size = MovementVector.SetPrimaryAxis(question.Size, prev.Size);

            cursor = question;
            // Striped tables shade every even row, starting with the first, across the label
            // column only.
            if (GetTable().TableType == TableType.Striped && idx % 2 == 0)
            {
                var backgroundBrush = Brushes.LightGray;
                var background = Current.AddGraphic(nameof(background), question);
                background.OnSuccessfullValidation += backRect =>
                {
                    GetGraphics().FillRectangle(backgroundBrush, backRect);
                };
            }

            component = GetTemplateCreator()
                .AddChoiceBox(label, question, Current);

        // Bubble size comes from lineSpacing: 50 gives a bubble 65 wide and 35 high.
        var width = GetResultCreator().lineSpacing + 15;
        var height = GetResultCreator().lineSpacing - 15;

        var borderBox = MovementVector.AddPadding(question, 40, 40, 40, 40);
        var borderBoxSlices = MovementVector.DivideIntoPrimarySections(borderBox, lines.Count);

        for (var i = 0; i < lines.Count; i++)
        {
            var line = lines[i];
            var slice = borderBoxSlices[i];
            var questionText = Current.AddGraphic(nameof(questionText), slice);
            questionText.OnSuccessfullValidation += rectangle =>
            {
                MovementVector.DrawString(GetGraphics(), line, GetDefaultSetter().TextFont, GetDefaultSetter().TextBrush,
                    rectangle, MovementVector.GetStringFormat(AlignmentEnum.Left));
            };
        }

        for (var i = 1; i < GetColumns().Length; i++)
        {
            var slice = GetColumns()[i];

            var centerColumn = MovementVector.GetStartPoint(slice);

            // Centers the bubble in its cell: a column 100 wide and a row 120 high give offsets 18
            // and 43 for a 65 by 35 bubble.
            var offsetX = (MovementVector.GetSecondaryValue(slice.Size) / 2) - (width / 2);
            var offsetY = (MovementVector.GetPrimaryValue(question.Size) / 2) - (height / 2);
            var point = MovementVector.Offset(centerColumn, offsetX, offsetY);

            var visual = MovementVector.Rectangle(point, new Size(width, height));
            // Requires at least as many answer names as columns.
            var answer = GetAnswers()[i]; //Every question should have the same answers set!

            var ellipse = Current.AddGraphic(nameof(ellipse), visual);
            ellipse.OnSuccessfullValidation += rectangle =>
            {
                GetGraphics().DrawEllipse(GetDefaultSetter().BubblePen, rectangle);
            };
            // A second graphic on the same rectangle registers the bubble and its answer name with
            // the choice box instead of drawing it.
            var text = Current.AddGraphic(nameof(text), visual);
            text.OnSuccessfullValidation += rectangle =>
            {
                component.AddBubble(answer, rectangle, true);
            };

            // Mark as allocated
            cursor = cursor.AssertIncluded(slice);
        }

        //Create row border box!
        var fullQuestion = Current.AddGraphic(nameof(fullQuestion), cursor);
        fullQuestion.OnSuccessfullValidation += rectangle =>
        {
            // Row outlines use a thin pen, in contrast with the 8-wide border pen.
            GetGraphics().DrawRectangle(Pens.Black, rectangle);
        };
    }

    /// <summary>
    /// Handler for the separators; each one is outlined as a rectangle with the border pen.
    /// </summary>
    private void DrawColumn(Rectangle col)
    {
        GetGraphics().DrawRectangle(GetBorderPen(), col);
    }
}
