/*
 * Lays out a multiple-choice block: a question text, then rows of bubbles each followed by its
 * answer text, and a recognition group that each drawn bubble is added to. Allocate groups the
 * configured answers into a jagged row grid, loads per-bubble labels and fonts, places the
 * question, creates the group, then lays out each row with DesignAnswers. Drawing is deferred:
 * graphics go into coordinate maps with callbacks that draw only on successful validation. When a
 * bubble or its text overruns the available width, the rest of that row moves to the front of the
 * next row and the row is redone, with the point and font arrays rebuilt to match the grid.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Aspose.OMR.Generation.CoordinateMapping;
using Aspose.OMR.Generation.Config.Elements;
using Aspose.OMR.Generation.Drawers;
using Aspose.OMR.Generation.MovementVectors;
using Aspose.OMR.Exceptions;
using Aspose.OMR.Generation.Config;
using Aspose.OMR.Generation;
using Aspose.OMR.Generation.Designers;

internal sealed class ChoiceBoxDesigner : BaseElementDesigner
{
    /// <summary>
    /// Gap added along the secondary axis before the answers start, and subtracted from the
    /// available width when computing column padding.
    /// </summary>
    protected static readonly int DefaultSpacing = 100;

    private readonly ChoiceBoxConfig _choiceBox;
    private readonly Graphics _graphics;
    private readonly TemplateCreator _templateCreator;
    private readonly DefaultSetter _settings;
    private readonly StringFormat _common;
    private readonly ImageDrawer _imgDrawer;
    private readonly GenerationResult _generationResults;

    private Size _measuredSize;
    /// <summary>
    /// Answers grouped into rows; rows can shrink, grow or be appended during layout when items
    /// move to the next row.
    /// </summary>
    private ChoiceBoxAnswerConfig[][] _answerGrid;
    /// <summary>
    /// Secondary-axis position each answer got on its first layout; a default Point means not yet
    /// placed, and later attempts reuse the stored position.
    /// </summary>
    private Point[][] _answerPoints;
    /// <summary>
    /// Parallel to _answerGrid: label text and font per answer, null where the answer has no
    /// BubbleValue; rebuilt by LoadBubblesContents whenever the grid changes.
    /// </summary>
    private Font[][] _bubbleValueFonts;
    private string[][] _bubbleValue;
    /// <summary>
    /// Count of answers placed so far across all rows; also indexes the generated label string for
    /// answers without their own label.
    /// </summary>
    private int _generatedAnswersIndex;
    private BubbleGroup _recognizer;
    /// <summary>
    /// Row and item being laid out are fields because IncrementSplitTextDepth splits the grid at
    /// exactly this position.
    /// </summary>
    private int _rowIndex;
    private int _itemIndex;
    /// <summary>
    /// Set when the current row was split and must be laid out again.
    /// </summary>
    private bool _isBreakLength;
    /// <summary>
    /// Splits within the current row; reset per row, and more than 30 throws.
    /// </summary>
    private int _breakLengthStreak;
    /// <summary>
    /// Value of _generatedAnswersIndex at the start of a row attempt, restored before a retry so
    /// labels are not skipped.
    /// </summary>
    private int _toContinueIndex;
    private GlobalPageSettings _globalSettings;

    #region Props

    private ChoiceBoxConfig ChoiceBox => _choiceBox;
    private Graphics Graphics => _graphics;
    private TemplateCreator TemplateCreator => _templateCreator;
    private DefaultSetter Settings => _settings;
    private StringFormat Common => _common;
    private ImageDrawer ImgDrawer => _imgDrawer;
    private GenerationResult Results => _generationResults;
    private BubbleGroup Recognizer
    {
        get => _recognizer;
        set => _recognizer = value;
    }

    #endregion

    public ChoiceBoxDesigner(BaseMovementVector vector,
        ChoiceBoxConfig config,
        Graphics graphics,
        TemplateCreator templateCreator,
        DefaultSetter settings,
        ImageDrawer imgDrawer,
        GenerationResult results,
        GlobalPageSettings globalSettings)
        : base(vector)
    {
        _generationResults = results;
        _choiceBox = config;
        _graphics = graphics;
        _templateCreator = templateCreator;
        _settings = settings;
        _imgDrawer = imgDrawer;
        // Centered on both axes; used to center each label inside its bubble.
        _common = new StringFormat();
        Common.Alignment = StringAlignment.Center;
        Common.LineAlignment = StringAlignment.Center;
        _globalSettings = globalSettings;
    }

    internal override CoordinateMap Allocate(CoordinateMap map)
    {
        Current = map;
        // On failure a warning is already recorded and the page index advanced, so the map comes
        // back unchanged.
        if (!TrySetupAnswers(ChoiceBox))
        {
            return Current;
        }

        LoadBubblesContents();

        var startPoint = MovementVector.GetStartPoint(MovementVector.GetStartCursor(Current.GetMaxSize()));
        DesignQuestion(ChoiceBox, ref startPoint);

        var pointBarcode = MovementVector.Offset(startPoint, DefaultSpacing - 5, -5);
        var sizeOfBarcode = Size.Empty;
        // Primary size scales with row count: 3 rows and topOffset 50 give 3 * 50 * 0.8 = 120; the
        // secondary size starts at 0 and is set per row through Recognizer.Width.
        sizeOfBarcode = MovementVector.SetPrimaryAxis(sizeOfBarcode, (int)(_answerGrid.Length * ImgDrawer.topOffset * 0.8f));
        // The group must exist before the row loop, because DesignAnswers sets its Width and every
        // bubble's validation callback adds to it.
        Recognizer = TemplateCreator.AddChoiceBox(StringResolver.Lookup(-1098460887) + Settings.GetWritingSystem().__neb0443de4224f941be1eebbb(ImgDrawer.GetCurrentPageIndex(), false),
            new Rectangle(pointBarcode, sizeOfBarcode), Current, -1, ChoiceBox.Multiselect);

        // Advanced only after the question number and group name have read it, so both use the
        // same value.
        ImgDrawer.SetCurrentPageIndex(ImgDrawer.GetCurrentPageIndex() + 1);

        startPoint = MovementVector.UpdateSecondaryAxis(startPoint, DefaultSpacing);

        var answerPoint = startPoint;

        // _answerGrid.Length is read on each pass, so rows appended by IncrementSplitTextDepth
        // during layout are laid out too.
        for (_rowIndex = 0; _rowIndex < _answerGrid.Length; _rowIndex++)
        {
            _breakLengthStreak = 0;

            // Every row starts at the same secondary position; the primary position was advanced
            // by the previous row.
            startPoint = MovementVector.SetSecondaryAxis(startPoint, answerPoint);

            Current += DesignAnswers(ref startPoint, answerPoint);
        }

        if (!Current.TryGetTotal(out Rectangle res))
        {
            return Current;
        }

        // A border 20 units thick along the primary axis is placed just past the total laid-out
        // area.
        var choiceBoxBorder = MovementVector.GetNextPrimary(res);
        choiceBoxBorder.Size = MovementVector.SetPrimaryAxis(choiceBoxBorder.Size, 20);
        Current.AddGraphic(StringResolver.Lookup(-1098460866), choiceBoxBorder, -1);

        return Current;
    }

    private void DesignQuestion(ChoiceBoxConfig choiceBox, ref Point point)
    {
        var q = choiceBox.QuestionText;

        var diConfig = TextStyle.FromChoiceBoxConfig(choiceBox);

        if (choiceBox.DisplayQuestionNumber)
        {
            q = Settings.GetWritingSystem().__neb0443de4224f941be1eebbb(ImgDrawer.GetCurrentPageIndex(), false) + StringResolver.Lookup(-1098460907) + q;
        }

        // The question is cut at any of three separators, and empty pieces are dropped.
        var splittedQuestion = q.Split(new string[]
        {
            StringResolver.Lookup(-1098460900),
            StringResolver.Lookup(-1098460825),
            StringResolver.Lookup(-1098460817)
        }, StringSplitOptions.RemoveEmptyEntries);

        var pointCellSize = MovementVector.GetStartCursor(Current.GetMaxSize());

        var textFont = diConfig.CreateFont();

        // If every piece fits across the cell, each is drawn as its own line; one piece that is
        // too wide sends the whole question to the content designer.
        if (TryGetTextSize(pointCellSize, splittedQuestion, textFont, out var textSizes)
        )
        {
            DesignLines(splittedQuestion, ref point, pointCellSize, diConfig, textSizes);
        }
        else
        {
            DesignInlineText(splittedQuestion, ref point, pointCellSize, diConfig);
        }

        // This font is only for measuring; DesignLines creates its own, which its draw callbacks
        // keep using later.
        textFont.Dispose();
    }

    private void DesignInlineText(string[] splitChoiceBox, ref Point point, Rectangle pointCellSize, TextStyle diConfig)
    {
        var questionText = string.Join(StringResolver.Lookup(-1098454601), splitChoiceBox);
        var coordMap = ReplaceGeneratedProperty(questionText, diConfig, pointCellSize);

        Current += coordMap;

        if (coordMap == null || !coordMap.TryGetTotal(out Rectangle rect))
        {
            return;
        }

        // The next element starts after the text's end along the primary axis.
        var nextPoint = MovementVector.GetLastPoint(rect);
        point = MovementVector.SetPrimaryAxis(point, nextPoint);
    }

    private bool TryGetTextSize(Rectangle pointCellSize, string[] splitChoiceBox, Font textFont, out Size[] splitTextSize)
    {
        // Returns false at the first piece wider than the cell, leaving later sizes unset; an
        // empty array returns true.
        splitTextSize = new Size[splitChoiceBox.Length];

        var maxSecondaryAxisSize = MovementVector.GetSecondaryValue(pointCellSize.Size);

        for (int i = 0; i < splitChoiceBox.Length; i++)
        {
            splitTextSize[i] = MovementVector.MeasureString(Graphics, splitChoiceBox[i], textFont);
            int secondaryValue = MovementVector.GetSecondaryValue(splitTextSize[i]);
            if (secondaryValue > maxSecondaryAxisSize)
            {
                return false;
            }
        }

        return true;
    }

    private void DesignLines(string[] splitChoiceBox, ref Point point, Rectangle pointCellSize, TextStyle diConfig, Size[] splitTextSize)
    {
        var textFont = diConfig.CreateFont();
        var brush = diConfig.CreateBrush(Settings);

        // Saved so every line restarts at the same secondary position before alignment shifts it
        // within the cell.
        var initialPointX = point;
        for (int i = 0; i < splitChoiceBox.Length; i++)
        {
            var text = splitChoiceBox[i];
            var requiredSizeForSubtext = splitTextSize[i];

            point = MovementVector.SetSecondaryAxis(point, initialPointX);
            var requiredPointBeginningY = MovementVector.GetSecondaryValue(requiredSizeForSubtext);
            point = MovementVector.AlignElementSecondaryObsolete(point, requiredPointBeginningY, diConfig.GetAlignment(), pointCellSize, ImgDrawer.pageImage);

            var drawCellSize = MovementVector.Rectangle(point, requiredSizeForSubtext);
            var question = Current.AddGraphic(StringResolver.Lookup(-1098460809), drawCellSize, -1);

            // Captures this line's text, font and brush; runs only if the graphic passes
            // validation, drawing at its final bounds.
            void drawTextCallback(Rectangle bounding)
            {
                MovementVector.DrawString(Graphics, text, textFont, brush, MovementVector.GetStartPoint(bounding), null);
            }

            question.OnSuccessfullValidation += drawTextCallback;

            // Lines stack along the primary axis, each by its own measured size.
            point = MovementVector.UpdatePrimaryAxis(point, MovementVector.GetPrimaryValue(requiredSizeForSubtext));
        }
    }

    private CoordinateMap DesignAnswers(ref Point point, Point initialAnswerPoint)
    {
        _isBreakLength = false;
        _toContinueIndex = _generatedAnswersIndex;

        var map = new CoordinateMap();
        // Answer texts that fit beside their bubble are queued and registered in Current only when
        // the row ends without a split, so an abandoned attempt leaves no text graphics.
        var pendingTexts = new List<Action>();

        var pointBeginningAnswer = point;
        // Cell width is the widest answer name plus one label character in this row.
        var cellSize = EstimateWidth(_answerGrid[_rowIndex], out var diConfigAnswerText);

        var columnCount = _answerGrid[_rowIndex].Length;

        var maxRectangle = Current.GetMaxSize();
        var maxSecondaryValue = MovementVector.GetSecondaryValue(MovementVector.GetStartCursor(maxRectangle).Size);

        // Integer free space per column: available 1000, 4 columns and cell 150 give (1000 - 600 -
        // 100) / 4 = 75.
        var padding = (maxSecondaryValue - columnCount * MovementVector.GetSecondaryValue(cellSize) - DefaultSpacing) / columnCount;

        var rowSize = Size.Empty;
        // Minimum primary size of a row whose texts all fit inline.
        var beginningCursor = MovementVector.SetPrimaryAxis(Size.Empty, Math.Max(ImgDrawer.lineSpacing, ImgDrawer.rightOffset + 20));

        for (_itemIndex = 0; _itemIndex < _answerGrid[_rowIndex].Length; _itemIndex++)
        {
            var isNotFake = true;
            Rectangle TextBoundingBox;
            Brush color;
            string label;
            Font labelFont;

            // Answers without their own label take the character of a resolved string at
            // _generatedAnswersIndex, drawn in NumberFont, so labels continue across rows.
            if (string.IsNullOrEmpty(_bubbleValue[_rowIndex][_itemIndex]))
            {
                label = StringResolver.Lookup(-1098460596)[_generatedAnswersIndex].ToString();
                labelFont = Settings.NumberFont;
            }
            else
            {
                label = _bubbleValue[_rowIndex][_itemIndex];
                labelFont = _bubbleValueFonts[_rowIndex][_itemIndex];
            }

            // The first attempt records the position; a retry of this slot moves the point back to
            // the recorded secondary coordinate.
            if (_answerPoints[_rowIndex][_itemIndex] == default)
            {
                _answerPoints[_rowIndex][_itemIndex] = point;
            }
            else
            {
                point = MovementVector.SetSecondaryAxis(point, _answerPoints[_rowIndex][_itemIndex]);
            }

            var bubbleMap = DesignAnswerText(point, label, labelFont, out TextBoundingBox);

            // A bubble map with no total area is skipped and does not advance the label counter.
            if (!bubbleMap.TryGetTotal(out Rectangle _))
            {
                continue;
            }

            // The bubble passes the end of the available area: the rest of the row moves on, and
            // because the row is cut at _itemIndex the loop ends after this continue.
            if (IsExceedingCell(TextBoundingBox, maxRectangle))
            {
                IncrementSplitTextDepth();
                continue;
            }

            var question = _answerGrid[_rowIndex][_itemIndex].Name;
            var questionFont = diConfigAnswerText[_itemIndex].CreateFont();
            color = diConfigAnswerText[_itemIndex].CreateBrush(Settings);

            // Text starts one lineSpacing, the bubble size, after the bubble.
            point = MovementVector.UpdateSecondaryAxis(point, ImgDrawer.lineSpacing);

            var answerRect = DesignAnswer(point, question, questionFont, TextBoundingBox);
            var pointWhenBegin = point;

            point = MovementVector.UpdateSecondaryAxis(point, MovementVector.GetSecondaryValue(cellSize));

            var offsetPoint = MovementVector.Offset(point, padding, 0);

            // Text overlaps when its end passes the next cell's start or the end of the available
            // area.
            var isOverlapping = IsExceedingCell(answerRect, offsetPoint, maxRectangle);

            if (isOverlapping)
            {
                // The caller's text start goes in as offsetPoint and its next-cell point as
                // initialPoint.
                var coordMap = DesignAnswerTextSeparateLine(pointWhenBegin, diConfigAnswerText[_itemIndex], question, offsetPoint, maxRectangle, out isNotFake);

                // Only a successful wrap counts: the row grows to the wrapped text's primary size
                // and both maps are kept; after a split nothing from this item is kept.
                if (isNotFake && coordMap != null && coordMap.TryGetTotal(out Rectangle bb))
                {
                    rowSize = MovementVector.MaxPrimaryAxis(rowSize, bb.Size);
                    map += bubbleMap;
                    map += coordMap;
                    _generatedAnswersIndex++;
                }
            }
            else
            {
                pendingTexts.Add(() => DrawingAnswerText(answerRect, question, questionFont, color));
                rowSize = MovementVector.MaxPrimaryAxis(rowSize, beginningCursor);
                map += bubbleMap;
                _generatedAnswersIndex++;
            }

            // Padding between columns is applied only for rows of one or two columns, and only
            // while the padded point stays on the page.
            if (columnCount <= 2
                && MovementVector.IsInsidePage(offsetPoint, ImgDrawer.pageWidth, ImgDrawer.pageHeight))
            {
                point = offsetPoint;
            }
        }

        // Each row overwrites the group width with the secondary distance it covered, so the last
        // row's value remains.
        Recognizer.Width = System.Math.Abs(MovementVector.GetSecondaryValue(point) - MovementVector.GetSecondaryValue(initialAnswerPoint));
        point = MovementVector.UpdatePrimaryAxis(point, MovementVector.GetPrimaryValue(rowSize));
        point = MovementVector.SetSecondaryAxis(point, pointBeginningAnswer);

        // After a split the row is redone from its start with the shortened grid row and the saved
        // label counter, discarding this map and the queued texts; recursion ends when a pass
        // needs no split, or the streak limit throws.
        if (_isBreakLength)
        {
            point = pointBeginningAnswer;
            _generatedAnswersIndex = _toContinueIndex;
            return DesignAnswers(ref point, initialAnswerPoint);
        }

        foreach (var drawText in pendingTexts)
        {
            drawText();
        }

        return map;
    }

    /// <summary>
    /// Lays out an answer text wrapped between its start and the nearer of the next column or the
    /// area end; doContinue turns false when the item was moved to the next row instead.
    /// </summary>
    private CoordinateMap DesignAnswerTextSeparateLine(Point offsetPoint, TextStyle diConfigAnswerText, string question, Point initialPoint, Rectangle cellShape, out bool doContinue)
    {
        doContinue = true;

        var axisNumber = MovementVector.GetSecondaryValue(MovementVector.GetLastPoint(cellShape));
        var axisPoint = MovementVector.GetSecondaryValue(initialPoint);
        var minValue = Math.Min(axisNumber, axisPoint);

        // Available width: text start 300, next cell 500 and area end 900 give min(900, 500) - 300
        // = 200.
        var axisDistance = Math.Abs(minValue - MovementVector.GetSecondaryValue(offsetPoint));

        var sizeOfText = MovementVector.SetSecondaryAxis(Size.Empty, axisDistance);
        // The box has zero primary size and only that width, leaving the height to the content
        // designer.
        var totalMap = MovementVector.Rectangle(offsetPoint, sizeOfText);

        try
        {
            var textMap = ReplaceGeneratedProperty(question, diConfigAnswerText, totalMap);

            // Text that produces nothing returns the empty box as a map and still counts as
            // placed.
            if (!textMap.TryGetTotal(out Rectangle textRect))
            {
                return new CoordinateMap(totalMap);
            }

            // Only items after the first may be moved to the next row here.
            if (_itemIndex > 0 && IsExceedingCell(textRect, initialPoint, cellShape))
            {
                IncrementSplitTextDepth();
                doContinue = false;
                return null;
            }

            return textMap;
        }
        catch (ChildOverflowException o)
        {
            // An overflowing first item cannot be moved, so the exception propagates; later items
            // are moved to the next row instead.
            if (_itemIndex == 0)
            {
                throw o;
            }

            IncrementSplitTextDepth();
            doContinue = false;

            return null;
        }
    }

    private CoordinateMap ReplaceGeneratedProperty(string question, TextStyle diConfigAnswerText,
        Rectangle position)
    {
        // Empty or whitespace text gives an empty map with no total, which callers treat as
        // nothing placed.
        if (string.IsNullOrWhiteSpace(question))
        {
            return new CoordinateMap();
        }

        var contentConfig = diConfigAnswerText.CreateContentConfig();
        contentConfig.Name = question;

        // Layout is delegated to a content designer working inside a map bounded by position.
        BaseElementDesigner elementDesigner = new ContentElementDesigner(MovementVector, contentConfig, Graphics, TemplateCreator, Settings, ImgDrawer, _globalSettings);
        CoordinateMap childMap = new CoordinateMap(position);
        var returnMap = elementDesigner.Allocate(childMap);

        return returnMap;
    }

    private Rectangle DesignAnswer(Point currentPoint, string label, Font questionFont, Rectangle TextBoundingBox)
    {
        // The text is aligned along the primary axis against the bubble box and sized by its
        // measured string.
        var point = MovementVector.AlignTextPrimary(Graphics, currentPoint, label, questionFont, TextBoundingBox);
        var sizeOfText = MovementVector.MeasureString(Graphics, label, questionFont);
        return MovementVector.Rectangle(point, sizeOfText);
    }

    private bool IsExceedingCell(Rectangle a, Rectangle cell)
    {
        var lastA = MovementVector.GetLastPoint(a);
        var lastB = MovementVector.GetLastPoint(cell);

        return MovementVector.IsLaterSecondary(lastA, lastB);
    }

    private bool IsExceedingCell(Rectangle a, Point initialPoint, Rectangle cell)
    {
        var lastA = MovementVector.GetLastPoint(a);
        var lastB = MovementVector.GetLastPoint(cell);

        // Also true when a ends after initialPoint, which callers set to the start of the next
        // column.
        return MovementVector.IsLaterSecondary(lastA, initialPoint) || MovementVector.IsLaterSecondary(lastA, lastB);
    }

    private void DrawingAnswerText(Rectangle drawCellsIns, string label, Font questionFont, Brush color)
    {

        string text = label;
        Font font = questionFont;
        Brush brush = color;

        // Added straight to Current rather than a row map, which is why DesignAnswers calls this
        // only at the end of a row without a split.
        var question = Current.AddGraphic(StringResolver.Lookup(-1098460549), drawCellsIns, -1);

        question.OnSuccessfullValidation += (bounds) =>
        {
            MovementVector.DrawString(Graphics, text, font, brush, MovementVector.GetStartPoint(bounds), null);
        };
    }

    private Size EstimateWidth(ChoiceBoxAnswerConfig[] answers, out TextStyle[] questionTextConfigs)
    {
        var size = Size.Empty;
        questionTextConfigs = new TextStyle[answers.Length];
        for (int i = 0; i < answers.Length; i++)
        {
            questionTextConfigs[i] = TextStyle.FromChoiceBoxAnswerConfig(answers[i]);

            var font = questionTextConfigs[i].CreateFont();
            // Measures the first character of BubbleValue, or 'a' when there is none: names Yes
            // and No are measured as Yesa and Noa, and the wider wins.
            char l;
            if (string.IsNullOrWhiteSpace(answers[i].BubbleValue))
            {
                l = 'a';
            }
            else
            {
                l = answers[i].BubbleValue[0];
            }

            var answer = answers[i].Name + l;
            var answerLabelSize = MovementVector.MeasureString(Graphics, answer, font);
            // The font only serves measurement; the styles are returned for drawing later.
            font.Dispose();
            size = MovementVector.MaxSecondaryAxis(size, answerLabelSize);
        }
        return size;
    }

    private bool TrySetupAnswers(ChoiceBoxConfig choiceBox)
    {
        if (choiceBox is null || choiceBox.Children is null || choiceBox.Children.Count == 0)
        {
            Results.Warnings.Add(StringResolver.Lookup(-1098460860) + Settings.GetWritingSystem().__neb0443de4224f941be1eebbb(ImgDrawer.GetCurrentPageIndex(), false) + StringResolver.Lookup(-1098460758));
            ImgDrawer.SetCurrentPageIndex(ImgDrawer.GetCurrentPageIndex() + 1);
            return false;
        }

        // Bubbles are squares with lineSpacing on each side.
        _measuredSize = new Size(ImgDrawer.lineSpacing, ImgDrawer.lineSpacing);

        _answerGrid = new ChoiceBoxAnswerConfig[0][];
        List<int> rowIndices = new List<int>(this.ChoiceBox.Children.Count);

        var rowIndex = -1;
        int answerIndex = 0;
        foreach (BaseConfig child in choiceBox.Children)
        {
            if (child is ChoiceBoxAnswerConfig)
            {
                var childAnswer = child as ChoiceBoxAnswerConfig;

                // A row opens at each non-negative RowIndex not seen before; every other answer
                // joins the most recently opened row, so RowIndex 5, 5, 2, 5 give row 0 the first
                // two answers and row 1 the last two.
                if (childAnswer.RowIndex >= 0 && !rowIndices.Contains(childAnswer.RowIndex))
                {
                    rowIndices.Add(childAnswer.RowIndex);
                    rowIndex++;
                }

                // An answer with a negative RowIndex before any valid one opens the first row.
                if (rowIndex < 0)
                {
                    rowIndex = 0;
                }

                if (_answerGrid.Length <= rowIndex)
                {
                    Array.Resize(ref _answerGrid, rowIndex + 1);
                }

                if (_answerGrid[rowIndex] is null)
                {
                    _answerGrid[rowIndex] = new ChoiceBoxAnswerConfig[0];
                }

                // The row grows by one per answer, keeping config order.
                Array.Resize(ref (_answerGrid[rowIndex]), _answerGrid[rowIndex].Length + 1);
                answerIndex = _answerGrid[rowIndex].Length - 1;
                _answerGrid[rowIndex][answerIndex] = childAnswer;
            }
        }
        _answerPoints = NewAnswerPoints(_answerGrid);

        // Also fails when no child was a ChoiceBoxAnswerConfig, leaving the grid empty.
        if (_answerGrid is null || _answerGrid.Length < 1 || _answerGrid[0] is null || _answerGrid[0].Length == 0)
        {
            Results.Warnings.Add(StringResolver.Lookup(-1098460860) + Settings.GetWritingSystem().__neb0443de4224f941be1eebbb(ImgDrawer.GetCurrentPageIndex(), false) + StringResolver.Lookup(-1098460758));
            ImgDrawer.SetCurrentPageIndex(ImgDrawer.GetCurrentPageIndex() + 1);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Same shape as the grid with every point default, which DesignAnswers reads as not placed.
    /// </summary>
    private Point[][] NewAnswerPoints(ChoiceBoxAnswerConfig[][] optionGrid)
    {
        Point[][] solutionPoints = new Point[optionGrid.Length][];
        for (int index = 0; index < optionGrid.Length; index++)
        {
            solutionPoints[index] = new Point[optionGrid[index].Length];
        }

        return solutionPoints;
    }

    private void LoadBubblesContents()
    {
        _bubbleValueFonts = new Font[_answerGrid.Length][];
        _bubbleValue = new string[_answerGrid.Length][];

        for (int rowIndex = 0; rowIndex < _answerGrid.Length; rowIndex++)
        {
            _bubbleValueFonts[rowIndex] = new Font[_answerGrid[rowIndex].Length];
            _bubbleValue[rowIndex] = new string[_answerGrid[rowIndex].Length];

            for (int bubbleIndex = 0; bubbleIndex < _answerGrid[rowIndex].Length; bubbleIndex++)
            {
                if (string.IsNullOrEmpty(_answerGrid[rowIndex][bubbleIndex].BubbleValue))
                {
                    _bubbleValue[rowIndex][bubbleIndex] = null;
                    _bubbleValueFonts[rowIndex][bubbleIndex] = null;
                    continue;
                }

                _bubbleValue[rowIndex][bubbleIndex] = _answerGrid[rowIndex][bubbleIndex].BubbleValue;

                // Single characters keep NumberFont; longer labels get a font scaled to fit the
                // bubble.
                if (_bubbleValue[rowIndex][bubbleIndex].Length <= 1)
                {
                    _bubbleValueFonts[rowIndex][bubbleIndex] = Settings.NumberFont;
                    continue;
                }

                var font = AdjustFontSize(Graphics, _bubbleValue[rowIndex][bubbleIndex], _measuredSize, Settings.NumberFont);
                _bubbleValueFonts[rowIndex][bubbleIndex] = font;
            }

        }
    }

    private Font AdjustFontSize(Graphics graphics, string text, Size size, Font source)
    {
        var stringSize = graphics.MeasureString(text, source);

        // Text that fits strictly inside the box keeps the source font instance.
        if (stringSize.Width < size.Width && stringSize.Height < size.Height)
        {
            return source;
        }

        var scaleByY = size.Height / stringSize.Height;
        var scaleByX = size.Width / stringSize.Width;

        // The smaller ratio keeps both dimensions inside: box 40x40 and text 80x20 give scales 2
        // and 0.5, so size 10 becomes 5.
        float scale = (scaleByY < scaleByX) ? scaleByY : scaleByX;

        var newSize = source.Size * scale;

        Font f = new Font(source.FontFamily, newSize);

        return f;
    }

    private CoordinateMap DesignAnswerText(Point position, string answer, Font answerFont, out Rectangle TextBoundingBox)
    {
        // Draw Bubble

        var map = new CoordinateMap();

        // The bubble box starts at position and has the _measuredSize square.
        TextBoundingBox = MovementVector.Rectangle(position, _measuredSize);

        var bubble = map.AddGraphic(StringResolver.Lookup(-1098460704), TextBoundingBox, -1);

        // Validation callbacks run in order: bubble outline, centered label, then registration
        // with the recognition group.
        bubble.OnSuccessfullValidation += (bounds) =>
        {
            Graphics.DrawEllipse(Settings.BubblePen, bounds);
        };

        bubble.OnSuccessfullValidation += (bounds) =>
        {
            MovementVector.DrawString(Graphics, answer, answerFont, Settings.TextBrush, bounds, Common);
        };

        bubble.OnSuccessfullValidation += (bounds) =>
        {
            // Registration uses RecognitionVector's start point shifted by -5 on both offsets and
            // a size of lineSpacing + 10, so the registered area is larger than the drawn bubble.
            var startPoint = RecognitionVector.GetStartPoint(bounds);
            var labelPoint = MovementVector.Offset(startPoint, -5, -5);
            Recognizer.AddBubble(answer, ImgDrawer.lineSpacing + 10, ImgDrawer.lineSpacing + 10, labelPoint.Y, labelPoint.X, true);
        };

        return map;
    }

    private void IncrementSplitTextDepth()
    {
        _isBreakLength = true;
        _breakLengthStreak++;

        if (_breakLengthStreak > 30)
        {
            throw new RuntimeExceptionOMR(StringResolver.Lookup(-1098460681));
        }

        // On the last row, an empty row is appended to receive the moved items.
        if (this._answerGrid.Length - 1 == this._rowIndex)
        {
            Array.Resize(ref _answerGrid, _answerGrid.Length + 1);
            _answerGrid[this._rowIndex + 1] = new ChoiceBoxAnswerConfig[0];
        }

        // A row of 5 split at item 3 keeps items 0 to 2, while items 3 and 4 go to the front of
        // the next row, ahead of its own items.
        int howManyColumnsLeft = _answerGrid[_rowIndex].Length - _itemIndex;

        var nextRow = new ChoiceBoxAnswerConfig[_answerGrid[_rowIndex + 1].Length + howManyColumnsLeft];

        Array.Copy(_answerGrid[this._rowIndex], _itemIndex, nextRow, 0, howManyColumnsLeft);
        Array.Copy(_answerGrid[this._rowIndex + 1], 0, nextRow, howManyColumnsLeft, _answerGrid[this._rowIndex + 1].Length);

        _answerGrid[_rowIndex + 1] = nextRow;

        Array.Resize(ref (_answerGrid[_rowIndex]), _answerGrid[_rowIndex].Length - howManyColumnsLeft);

        Point[] toCopy = _answerPoints[_rowIndex];

        // All point arrays are rebuilt unset; only the split row's old points are copied by index
        // into the next row, or the last row, truncated to fit.
        _answerPoints = NewAnswerPoints(_answerGrid);

        var appropriateTargetIndex = Math.Min(_answerPoints.Length - 1, _rowIndex + 1);
        Array.Copy(toCopy, _answerPoints[appropriateTargetIndex], Math.Min(toCopy.Length, _answerPoints[appropriateTargetIndex].Length));

        // Labels and fonts are reloaded so they stay index-aligned with the changed grid.
        LoadBubblesContents();
    }
}
