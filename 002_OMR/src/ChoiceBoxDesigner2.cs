/*
 * Lays out a grid of numbered multiple-choice questions on an answer sheet and records each drawn
 * item in the coordinate map. Allocate derives bubble size, column width and spacing from the
 * config, then walks rows and columns so that numbers run down each column. For every question,
 * DrawQuestion places the number labels, registers a choice box with the template creator and adds
 * one bubble per answer through a BubbleSheetRenderer. Text drawing is deferred: handlers attached
 * to map rectangles draw on the shared Graphics when validation succeeds. The image drawer's page
 * index then advances by the element count, so later designers continue the numbering.
 */
using Aspose.OMR.Generation.Config.Elements;
using Aspose.OMR.Generation.CoordinateMapping;
using Aspose.OMR.Generation.Designers;
using Aspose.OMR.Generation.Drawers;
using Aspose.OMR.Generation.MovementVectors;
using System;
using System.Drawing;
using Rect = System.Drawing.Rectangle;
using StringFormat = System.Drawing.StringFormat;

internal sealed class ChoiceBoxDesigner2 : BaseElementDesigner
{
    private readonly AnswerSheetConfig answerSheetConfig;
    private readonly Graphics graphics;
    private readonly Aspose.OMR.Generation.TemplateCreator templateCreator;
    private readonly Aspose.OMR.Generation.DefaultSetter defaultSetter;
    private readonly StringFormat stringFormat;
    private readonly ImageDrawer imageDrawer;

    public ChoiceBoxDesigner2(
      BaseMovementVector movementVector,
      AnswerSheetConfig answerSheetConfig,
      Graphics graphics,
      Aspose.OMR.Generation.TemplateCreator templateCreator,
      Aspose.OMR.Generation.DefaultSetter defaultSetter,
      ImageDrawer imageDrawer)
      : base(movementVector)
    {
        this.answerSheetConfig = answerSheetConfig;
        this.graphics = graphics;
        this.templateCreator = templateCreator;
        this.defaultSetter = defaultSetter;
        this.imageDrawer = imageDrawer;
        // Centred on both axes so the deferred labels sit in the middle of their rectangles.
        this.stringFormat = new StringFormat();
        this.GetStringFormat().Alignment = StringAlignment.Center;
        this.GetStringFormat().LineAlignment = StringAlignment.Center;
    }

    private AnswerSheetConfig GetConfig() => this.answerSheetConfig;

    private Graphics GetGraphics() => this.graphics;

    private Aspose.OMR.Generation.TemplateCreator GetTemplateCreator() => this.templateCreator;

    private Aspose.OMR.Generation.DefaultSetter GetDefaultSetter() => this.defaultSetter;

    private StringFormat GetStringFormat() => this.stringFormat;

    private ImageDrawer GetImageDrawer() => this.imageDrawer;

    internal override CoordinateMap Allocate(CoordinateMap map)
    {
        // Current must be set before the drawing helpers run, because DrawQuestionNumber and
        // DrawQuestion add to it.
        this.Current = map;
        Rect startCursor = this.MovementVector.GetStartCursor(this.Current.GetMaxSize());
        int bubbleSize = BubbleSheetRenderer.GetBubbleDiameter(this.GetConfig().BubbleSize);
        int columnWidth = this.GetColumnWidth(this.GetConfig().AnswersCount, bubbleSize);
        // Takes the available secondary extent, subtracts a fixed 50 and all column widths, and
        // splits the rest evenly per column. With 1000 available and two 300-wide columns the
        // result is (1000-50-600)/2 = 175. It turns negative when the columns do not fit, and the
        // loop below uses at least 5.
        int columnSpacing = (this.MovementVector.GetSecondaryValue(startCursor.Size) - 50 - this.GetConfig().ColumnsCount * columnWidth) / this.GetConfig().ColumnsCount;
        // Ceiling division: 10 elements in 3 columns give 3 rows, plus one for the remainder, so 4
        // rows.
        int rowsCount = this.GetConfig().ElementsCount / this.GetConfig().ColumnsCount;
        if (this.GetConfig().ElementsCount % this.GetConfig().ColumnsCount != 0)
            ++rowsCount;
        // A positive StartId fixes the first number; otherwise numbering continues from the image
        // drawer's current page index.
        int startNumber = this.GetConfig().StartId > 0 ? this.GetConfig().StartId : this.GetImageDrawer().GetCurrentPageIndex();
        Point startPoint = this.MovementVector.GetStartPoint(startCursor);
        Point cursor = startPoint;
        for (int row = 0; row < rowsCount; ++row)
        {
            // Across a row, numbers step by rowsCount. With 10 elements, 4 rows, 3 columns and a
            // start of 1, row 0 shows 1, 5, 9 and row 3 shows 4, 8, then stops because 12 is not
            // below 11.
            int number = startNumber + row;
            for (int column = 0; column < this.GetConfig().ColumnsCount && number < this.GetConfig().ElementsCount + startNumber; ++column)
            {
                this.DrawQuestion(this.GetConfig().Name, number, this.GetConfig().AnswersCount, this.GetConfig().AnswersValues, bubbleSize, ref cursor);
                cursor = this.MovementVector.UpdateSecondaryAxis(cursor, Math.Max(columnSpacing, 5));
                number += rowsCount;
            }
            // Each row is the bubble plus 20 high; the vertical margin is added between rows but
            // not after the last one.
            int rowHeight = 20 + bubbleSize;
            if (row != rowsCount - 1)
                rowHeight += this.GetConfig().VerticalMargin;
            cursor = this.MovementVector.UpdatePrimaryAxis(cursor, rowHeight);
            // Returns to the start of the secondary axis for the next row.
            cursor = this.MovementVector.SetSecondaryAxis(cursor, startPoint);
        }
        // Advances by the element count so that a following element without StartId continues the
        // numbering.
        this.GetImageDrawer().SetCurrentPageIndex(this.GetImageDrawer().GetCurrentPageIndex() + this.GetConfig().ElementsCount);
        return this.Current;
    }

    private void DrawQuestion(
      string questionNameId,
      int number,
      int answersCount,
      string[] answersVaues,
      int answerSize,
      ref Point pointCursor)
    {
        // Holds the box and sizes that the bubble handler needs, since the renderer calls that
        // delegate later.
        ChoiceBoxDesigner2.ChoiceState state = new ChoiceBoxDesigner2.ChoiceState();
        state.Size = answerSize;
        Rect rectAnswerBox;
        this.DrawQuestionNumber(number, state.Size, ref pointCursor, out rectAnswerBox);
        // DrawQuestionNumber leaves the cursor 75 past the question start, so answers begin 115
        // past it, which matches the fixed part of GetColumnWidth.
        pointCursor = this.MovementVector.UpdateSecondaryAxis(pointCursor, 40);
        state.Margin = 5;
        string numberText = this.GetDefaultSetter().GetWritingSystem().FormatNumber(number, false);
        string questionName = questionNameId + this.GetDefaultSetter().GetWritingSystem().GetNameSeparator() + numberText;
        // Height is the bubble plus a margin on each side, and the top-left corner sits one margin
        // before the cursor. Width is answersCount times the image drawer's bottomOffset, minus
        // the margin.
        Rect rect = new Rect(pointCursor.X - state.Margin, pointCursor.Y - state.Margin, answersCount * this.GetImageDrawer().bottomOffset - state.Margin, state.Size + 2 * state.Margin);
        string choiceBoxName = questionName;
        Rect choiceBoxArea = rect;
        // The returned group receives a bubble each time the renderer reports one through
        // OnChoiceValidated.
        state.Box = this.GetTemplateCreator().AddChoiceBox(choiceBoxName, choiceBoxArea, this.Current, -1, this.GetConfig().Multiselect);
        BubbleSheetRenderer renderer = new BubbleSheetRenderer(this.GetGraphics(), this.GetDefaultSetter().NumberFont, this.GetTemplateCreator(), this.MovementVector, this.GetDefaultSetter().BubblePen, this.GetDefaultSetter().BlackPen);
        renderer.AddDrawHandler(new BubbleSheetRenderer.RecognizedBubbleHandler(state.OnChoiceValidated));
        for (int index = 0; index < answersCount; ++index)
        {
            // The default label is the character at this index of a resolved string, so
            // answersCount must not exceed that string's length.
            char ch = StringResolver.Lookup(-1098460596)[index];
            if (answersVaues != null && answersVaues.Length > 0)
            {
                // A custom value supplies its first character. Indices past the array wrap around,
                // so with values {"A","B"} index 3 wraps to 1 and uses 'B'. An empty value, at the
                // index itself or at the wrapped slot, keeps the default character.
                if (index < answersVaues.Length && !string.IsNullOrEmpty(answersVaues[index]))
                {
                    ch = answersVaues[index][0];
                }
                else
                {
                    int wrappedIndex = index;
                    while (wrappedIndex >= answersVaues.Length)
                        wrappedIndex -= answersVaues.Length;
                    if (!string.IsNullOrEmpty(answersVaues[wrappedIndex]))
                        ch = answersVaues[wrappedIndex][0];
                }
            }
            Rect rectangle = this.MovementVector.Rectangle(pointCursor, new Size(state.Size, state.Size));
            // The renderer's result is merged into Current.
            this.Current += renderer.BuildLabelledColumns(rectangle, BubbleSpec.FromAnswerSheet(this.GetConfig(), ch.ToString()), this.GetDefaultSetter().NumberFont);
            // The next bubble starts one bubble size plus 15 further along.
            pointCursor = this.MovementVector.UpdateSecondaryAxis(pointCursor, state.Size + 15);
        }
    }

    private void DrawQuestionNumber(int number, int emptyboxSize, ref Point pointCursor, out Rect rectAnswerBox)
    {
        // Captured before drawing, so the cursor ends 75 past its start however many digits are
        // drawn.
        Point nextCursor = this.MovementVector.UpdateSecondaryAxis(pointCursor, 75);
        Size boxSize = new Size(emptyboxSize, emptyboxSize);
        rectAnswerBox = this.MovementVector.Rectangle(pointCursor, boxSize);
        // Each character of the formatted number gets its own slot, 25 apart, and is drawn later
        // by its own LabelDrawer when that rectangle validates.
        foreach (char ch in this.GetDefaultSetter().GetWritingSystem().FormatNumber(number, true))
        {
            ChoiceBoxDesigner2.LabelDrawer labelDrawer = new ChoiceBoxDesigner2.LabelDrawer();
            labelDrawer.Owner = this;
            rectAnswerBox = this.MovementVector.Rectangle(pointCursor, boxSize);
            labelDrawer.Text = ch.ToString();
            CoordinateRectangle coordinateRectangle = this.Current.AddGraphic(StringResolver.Lookup(-1098460497), rectAnswerBox, -1);
            coordinateRectangle.OnSuccessfullValidation += new CoordinateRectangle.Draw(labelDrawer.DrawLabel);
            pointCursor = this.MovementVector.UpdateSecondaryAxis(pointCursor, 25);
        }
        // Steps back 5 before placing the extra box that follows the digits.
        pointCursor = this.MovementVector.UpdateSecondaryAxis(pointCursor, -5);
        Rect rectangle = this.MovementVector.Rectangle(pointCursor, new Size(emptyboxSize, emptyboxSize));
        CoordinateRectangle graphic = this.Current.AddGraphic(StringResolver.Lookup(-1098460539), rectangle, -1);
        graphic.OnSuccessfullValidation += new CoordinateRectangle.Draw(this.DrawAnswerBoxLabel);
        pointCursor = nextCursor;
    }

    private int GetColumnWidth(int answersCount, int emptyboxSize)
    {
        // Must mirror the cursor movement in DrawQuestionNumber and DrawQuestion: 75 + 40 = 115
        // for the number area, then the bubble plus 15 for each answer. Four answers of size 40
        // give 115 + 4*55 = 335.
        int width = 115 + answersCount * (emptyboxSize + 15);
        return width;
    }

    private void DrawAnswerBoxLabel(Rect area) => this.MovementVector.DrawString(this.GetGraphics(), StringResolver.Lookup(-1098450982), this.GetDefaultSetter().TextFont, this.GetDefaultSetter().TextBrush, area, this.GetStringFormat());

    /// <summary>
    /// Captures one character and its owning designer, so each digit slot's deferred callback knows
    /// what text to draw and with which graphics and fonts.
    /// </summary>
    private sealed class LabelDrawer
    {
        public string Text;
        public ChoiceBoxDesigner2 Owner;

        internal void DrawLabel(Rect rectLabel)
        {
            this.Owner.MovementVector.DrawString(this.Owner.GetGraphics(), this.Text, this.Owner.GetDefaultSetter().TextFont, this.Owner.GetDefaultSetter().TextBrush, rectLabel, this.Owner.GetStringFormat());
        }
    }

    private sealed class ChoiceState
    {
        public BubbleGroup Box;
        public int Size;
        public int Margin;

        /// <summary>
        /// The registered bubble is Size plus twice Margin on each side and is placed one Margin
        /// above and to the left of rect. A 40 bubble with margin 5 becomes 50 by 50.
        /// </summary>
        internal void OnChoiceValidated(string value, Rect rect, bool check) => this.Box.AddBubble(value, this.Size + 2 * this.Margin, this.Size + 2 * this.Margin, rect.Y - this.Margin, rect.X - this.Margin, true);
    }
}
