/*
 * Builds a scored question table: for each question, a header row of columns, then one row per
 * answer whose cells are text, table content or answer bubbles carrying score values. Allocate
 * registers a score group and walks the question children along the primary axis, calling
 * BuildQuestion for each. BuildQuestion resets per-question state, lays out the header through
 * BuildHeader and PrepareHeaders, collects answers and content cells in GetAnswers, and lays out
 * each answer row via HandleChoice and BuildAnswerRow. Column indexes, the content table, the
 * current answer index and the score display are shared fields written by these steps in that
 * order, so they hold only for the question being built.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Aspose.OMR.Generation;
using Aspose.OMR.Generation.Config;
using Aspose.OMR.Generation.Config.Elements;
using Aspose.OMR.Generation.Config.Elements.CustomAnswerSheet;
using Aspose.OMR.Generation.Config.Elements.ScoreGroup;
using Aspose.OMR.Generation.Config.Enums;
using Aspose.OMR.Generation.CoordinateMapping;
using Aspose.OMR.Generation.Designers;
using Aspose.OMR.Generation.Drawers.Helpers;
using Aspose.OMR.Generation.MovementVectors;

sealed class ScoreGroupDesigner : BaseElementDesigner
{
    readonly Graphics _graphics;
    readonly TemplateCreator _templateCreator;
    /// <summary>
    /// Score group registered with the creator in Allocate; each question's group is added to it in
    /// BuildHeader.
    /// </summary>
    QuestionSheet _scoreMatrix;
    /// <summary>
    /// Group of the question being built, replaced in BuildHeader; answer questions and the
    /// question's final rectangle go to it.
    /// </summary>
    AnswerSheet2 _classroomGroup;
    /// <summary>
    /// Header position of the amount column, or -1 when there is none or the score display is
    /// neither inside cells nor an extra column.
    /// </summary>
    int _amountColumnIndex;
    int _questionColumnIndex;
    List<int> _contentIndexes;
    /// <summary>
    /// Content cells placed at [column - 1, row - 1] from config, that is [header position, answer
    /// index]; null slots are cells config didn't supply.
    /// </summary>
    BaseConfig[,] _tableContent;
    /// <summary>
    /// Answer row being laid out; BuildAnswerRow picks the content table entry for this row with
    /// it.
    /// </summary>
    int _currentAnswerIndex;
    readonly DefaultSetter _defaultValues;
    ScoreDisplay _scoreDisplay;
    readonly ScoreGroupConfig _scoreGroupConfig;
    readonly DesignDirector _designDirector;
    GlobalPageSettings _globalPageSettings;

    internal ScoreGroupDesigner(Graphics graphics,
        ScoreGroupConfig config,
        TemplateCreator templateCreator,
        DefaultSetter defaultSetter,
        BaseMovementVector movementVector,
        DesignDirector designDirector,
        GlobalPageSettings globalPageSettings) : base(movementVector)
    {
        _scoreGroupConfig = config;
        _graphics = graphics;
        _templateCreator = templateCreator;
        _amountColumnIndex = -1;
        _defaultValues = defaultSetter;
        _designDirector = designDirector;
        _globalPageSettings = globalPageSettings;
    }

    Graphics Graphics => _graphics;

    TemplateCreator Creator => _templateCreator;

    QuestionSheet ScoreMatrix
    {
        get => _scoreMatrix;
        set => _scoreMatrix = value;
    }

    AnswerSheet2 ClassroomGroup
    {
        get => _classroomGroup;
        set => _classroomGroup = value;
    }

    int AmountColumnIndex
    {
        get => _amountColumnIndex;
        set => _amountColumnIndex = value;
    }

    int QuestionColumnIndex
    {
        get => _questionColumnIndex;
        set => _questionColumnIndex = value;
    }

    List<int> ContentIndexes
    {
        get => _contentIndexes;
        set => _contentIndexes = value;
    }

    BaseConfig[,] TableContent
    {
        get => _tableContent;
        set => _tableContent = value;
    }

    int CurrentAnswerIndex
    {
        get => _currentAnswerIndex;
        set => _currentAnswerIndex = value;
    }

    DefaultSetter DefaultValues => _defaultValues;

    ScoreDisplay CurrentScoreDisplay
    {
        get => _scoreDisplay;
        set => _scoreDisplay = value;
    }

    ScoreGroupConfig GroupConfig => _scoreGroupConfig;

    DesignDirector Director => _designDirector;

    internal override CoordinateMap Allocate(CoordinateMap parent)
    {
        // Set the curent coordinate
        Current = CoordinateMap.FromParent(parent);

        // Assign the current element of the QuestionGroup
        ScoreMatrix = Creator.AddScoreGroup(GroupConfig.Name, Current);

        Rectangle cursor = MovementVector.GetStartCursor(Current.GetMaxSize());

        foreach (BaseConfig childConfig in GroupConfig.Children)
        {
            ScoreQuestionConfig score = childConfig as ScoreQuestionConfig;

            if (score is not null)
            {
                CurrentScoreDisplay = score.ScoreDisplay;

                Rectangle cursor2 = MovementVector.GetNextPrimary(cursor);
                this.BuildQuestion(ref cursor2, score);

                // The next question's start is derived from this cursor through GetNextPrimary, so
                // growing it here by the question's primary extent plus 50 is what places the next
                // question after this one.
                int size = MovementVector.GetPrimaryValue(cursor2.Size) + 50;
                cursor.Size = MovementVector.UpdatePrimaryAxis(cursor.Size, size);
            }
        }

        CoordinateRectangle scoreRect = Current.AddGraphic(StringResolver.Lookup(-1098458642), cursor, -1);
        // The handler reads the captured cursor when it runs, so the score matrix gets the group's
        // final rectangle after all questions, not its start.
        scoreRect.OnSuccessfullValidation += rect =>
        {
            ScoreMatrix.SetRect(cursor);
        };
        return Current;
    }

    void BuildQuestion(ref Rectangle cursor, ScoreQuestionConfig scoreConfig)
    {
        // Clear must run before BuildHeader because it creates the content index list that
        // PrepareHeaders fills, which is null before the first question; it also nulls the content
        // table that GetAnswers then rebuilds.
        Rectangle cursor1 = MovementVector.GetNextPrimary(cursor);

        // Clear the state of this designer
        this.Clear();

        // Gets the layout for the answers
        List<BaseConfig> choices = this.BuildHeader(ref cursor1, scoreConfig);

        // Create the CoordinateRectangle for the layout, in the context is an ChoiceBox
        BubbleGroup rect3 = Creator.AddChoiceBox(scoreConfig.Name, Rectangle.Empty, Current, -1, null);

        List<ScoreAnswerConfig> options = this.GetAnswers(scoreConfig, choices);

        this.CurrentAnswerIndex = 0;
        while (this.CurrentAnswerIndex < options.Count)
        {
            ScoreAnswerConfig answer = options[this.CurrentAnswerIndex];

            // Each row measures its own height from zero, and the cursor is not moved past the
            // last row, so after the loop cursor1.Bottom is the bottom of the table.
            cursor1.Height = 0;

            // Creates the inner choices
            this.HandleChoice(ref cursor1, answer, choices, rect3, scoreConfig);

            if (this.CurrentAnswerIndex + 1 < options.Count)
            {
                cursor1.Offset(0, cursor1.Height);
            }

            int index = this.CurrentAnswerIndex;

            this.CurrentAnswerIndex = index + 1;
        }

        // Example: a question cursor at Top 100 whose last row ends at 340 gets Height 240,
        // covering header and all rows; the choice box and the question group both take this
        // rectangle.
        cursor.Height = cursor1.Bottom - cursor.Top;

        rect3.SetRect(cursor);
        this.ClassroomGroup.SetRect(cursor);
    }

    void HandleChoice(ref Rectangle rectangle, ScoreAnswerConfig answerConfig, List<BaseConfig> configs, BubbleGroup choiceBox, ScoreQuestionConfig scoreConfig)
    {
        // One question per answer row, given a bubble for each laid-out cell by the handler below.
        Question3 question = ClassroomGroup.AddQuestion(answerConfig.Name);

        SectionLayouter layout = new SectionLayouter(Graphics, DefaultValues.TextFont, Creator, MovementVector, _globalPageSettings, null, null);
        layout.UseSectionIndices(scoreConfig.Proportions);
        layout.AddTextDrawnHandler((name, index, cell) =>
        {
            // The handler's index is read as a position in the header list, so row cells and
            // header columns must line up. An entry that is not a ScoreHeaderConfig yields a null
            // header, which is never an answer and is scored by the answer score alone.
            ScoreHeaderConfig? header = configs[index] as ScoreHeaderConfig;

            // If it is an positive score will set the values as True
            bool isAnswer = ScoreHeaderType.Positive.Equals(header?.HeaderType);
            int totalScore = this.GetAnswerValue(header, answerConfig);

            question.AddBubble(configs[index].Name, cell, totalScore, isAnswer);

            // Answer is a special case, the render of the choices/answers have the rule of check the value of the answer
            if (isAnswer)
            {
                choiceBox.AddBubble(answerConfig.Name, cell, true);
            }
        });

        using Font font = TextStyle.FromContentConfig(answerConfig).CreateFont();
        List<BaseConfig> items = this.BuildAnswerRow(answerConfig, configs, scoreConfig.Proportions.Count);
        this.CalcRelativeToBubbleSection(ref rectangle, items);

        CoordinateMap map = layout.LayoutSections(ref rectangle, items, font, DefaultValues.TextBrush, scoreConfig.Proportions.Count);
        Current += map;

        // LayoutSections updates rectangle through ref, so the question takes the row's laid-out
        // bounds and the caller's cursor sees the row height.
        question.SetRect(rectangle);
    }

    int GetAnswerValue(ScoreHeaderConfig? scoreHeader, ScoreAnswerConfig scoreAnswerConfig)
    {
        // Negative headers are worth 0. Otherwise header and answer scores are each raised to at
        // least 1 and multiplied: header 2 with answer 3 gives 6, a missing header with answer 4
        // gives 4, and zero or negative scores count as 1.
        if (scoreHeader?.HeaderType is ScoreHeaderType.Negative)
        {
            return 0;
        }

        return Math.Max(1, scoreHeader?.Score ?? 0) * Math.Max(1, scoreAnswerConfig.Score);
    }

    void CalcRelativeToBubbleSection(ref Rectangle cursor, List<BaseConfig> layout)
    {
        // Requires at least one bubble array in the row, since Aggregate without a seed throws on
        // an empty sequence. The largest bubble diameter times 1.3 becomes a minimum primary
        // extent: diameter 20 gives 26, and a row already larger keeps its size.
        int max = layout.Where(ae => ae is BubbleArrayConfig).Select(ae => BubbleSheetRenderer.GetBubbleDiameter(((BubbleArrayConfig)ae).BubbleSize)).Aggregate((a, b) => Math.Max(a, b));
        int size = PrecisionHelper.Int(max * 1.3f);
        int width = MovementVector.GetPrimaryValue(cursor.Size);
        cursor.Size = MovementVector.SetPrimaryAxis(cursor.Size, Math.Max(size, width));
    }

    List<ScoreAnswerConfig> GetAnswers(ScoreQuestionConfig scoreConfig, List<BaseConfig> layout)
    {
        List<ScoreAnswerConfig> answers = new List<ScoreAnswerConfig>(scoreConfig.Children.Count);
        List<TableContentConfig> contents = new List<TableContentConfig>(scoreConfig.Children.Count);
        // Answers keep config order and become rows; header children are skipped and table content
        // cells are kept for placement below.
        for (int i = 0; i < scoreConfig.Children.Count; i++)
        {
            if (scoreConfig.Children[i] is ScoreAnswerConfig answer)
            {
                answers.Add(answer);
            }

            if (scoreConfig.Children[i] is ScoreHeaderConfig)
            {
                continue;
            }

            if (scoreConfig.Children[i] is TableContentConfig content)
            {
                contents.Add(content);
            }
        }

        // One column per laid-out header entry, including a question column inserted by
        // PrepareHeaders, and one row per answer.
        this.TableContent = new BaseConfig[layout.Count, answers.Count];

        foreach (TableContentConfig cell in contents)
        {
            // Config columns and rows are 1-based: Column 3, Row 2 lands at [2, 1], read for the
            // third header column of the second answer. A value beyond the table throws, and a
            // later cell at the same place overwrites an earlier one.
            this.TableContent[cell.Column - 1, cell.Row - 1] = cell;
        }

        return answers;
    }

    List<BaseConfig> BuildHeader(ref Rectangle rectangle, ScoreQuestionConfig scoreConfig)
    {
        Font font = TextStyle.FromScoreQuestionConfig(scoreConfig).CreateFont();

        // Create the question group
        ClassroomGroup = ScoreMatrix.AddQuestion(scoreConfig.Name);

        // Create a layout generator
        SectionLayouter layout = new SectionLayouter(Graphics, DefaultValues.TextFont, Creator, MovementVector, _globalPageSettings, null, null);
        // Header text uses the question's own text style, and the section widths come from the
        // question's proportions.
        layout.UsePageIndex(0);
        layout.UseSectionIndices(scoreConfig.Proportions);

        List<BaseConfig> items = scoreConfig.Children.Where(ke => ke is ScoreHeaderConfig).ToList();
        // PrepareHeaders may insert the question config at index 0, so the returned list, not the
        // raw header children, defines the column positions used by every answer row.
        items = this.PrepareHeaders(items, scoreConfig);

        // Generate the layout of choice boxes
        CoordinateMap map = layout.LayoutSections(ref rectangle, items, font, DefaultValues.TextBrush, items.Count);
        Current += map;

        // Shifting the cursor by its own primary extent makes the answer rows start past the
        // header row.
        rectangle = MovementVector.Offset(rectangle, 0, MovementVector.GetPrimaryValue(rectangle.Size));
        return items;
    }

    void Clear()
    {
        // Resets per-question state; -1 marks a column or answer that isn't set yet.
        ContentIndexes = new List<int>();
        QuestionColumnIndex = -1;
        AmountColumnIndex = -1;
        TableContent = null!;
        CurrentAnswerIndex = -1;
    }

    List<BaseConfig> PrepareHeaders(List<BaseConfig> config, ScoreQuestionConfig scoreConfig)
    {
        // Without an explicit Question header, the question config itself becomes column 0.
        // Example: headers [Content, Positive, Amount] become [question, Content, Positive,
        // Amount], giving QuestionColumnIndex 0, ContentIndexes {1} and AmountColumnIndex 3 unless
        // the amount is hidden.
        if (!config.Any(ke => ke is ScoreHeaderConfig { HeaderType: ScoreHeaderType.Question }))
        {
            config.Insert(0, scoreConfig);
            QuestionColumnIndex = 0;
        }

        for (int i = 0; i < config.Count; i++)
        {
            if (config[i] is not ScoreHeaderConfig)
            {
                continue;
            }

            ScoreHeaderConfig item = (ScoreHeaderConfig)config[i];
            if (item.HeaderType is ScoreHeaderType.Question)
            {
                QuestionColumnIndex = i;
                continue;
            }

            // With ScoreDisplay.Hide the amount column isn't recorded and, not being a Content
            // header, gets no index at all.
            if (item.HeaderType is ScoreHeaderType.Amount)
            {
                if (CurrentScoreDisplay == ScoreDisplay.DisplayInsideCell || CurrentScoreDisplay == ScoreDisplay.DisplayAsExtraColumn)
                {
                    AmountColumnIndex = i;
                    continue;
                }
            }

            if (item.HeaderType is ScoreHeaderType.Content)
            {
                ContentIndexes.Add(i);
            }
        }

        return config;
    }

    List<BaseConfig> BuildAnswerRow(ScoreAnswerConfig answerConfig, List<BaseConfig> headers, int count)
    {
        List<BaseConfig> layout = new List<BaseConfig>(count);
        // Builds one cell per proportion; count must not exceed the header list, since columns not
        // handled above index into it.
        for (int offset = 0; offset < count; offset++)
        {
            // Content columns take the config cell for this answer, which is null where config
            // gave none.
            if (ContentIndexes.Contains(offset))
            {
                BaseConfig content = TableContent[offset, CurrentAnswerIndex];
                layout.Add(content);

                continue;
            }

            if (offset == QuestionColumnIndex)
            {
                layout.Add(answerConfig);
                continue;
            }

            if (offset == AmountColumnIndex && CurrentScoreDisplay is ScoreDisplay.Hide)
            {
                continue;
            }

            if (offset == AmountColumnIndex && CurrentScoreDisplay is ScoreDisplay.DisplayAsExtraColumn)
            {
                // The extra column shows the score of the first Positive header for this answer,
                // e.g. header 2 and answer 3 show 6.
                ScoreHeaderConfig? score = headers.Select(ke => ke as ScoreHeaderConfig).FirstOrDefault(ke => ke?.HeaderType == ScoreHeaderType.Positive);
                int total = this.GetAnswerValue(score, answerConfig);

                ContentConfig content = new ContentConfig
                {
                    Name = total.ToString(),
                    Alignment = AlignmentEnum.Center,
                };
                DefaultValues.ApplyConfigDefaults(content);
                layout.Add(content);

                continue;
            }

            // Remaining columns become a one-entry bubble array named after the header. The entry
            // holds the score text only when scores display inside cells and the header isn't
            // Negative, and is empty otherwise.
            var config = headers[offset];
            BubbleArrayConfig choices = new BubbleArrayConfig();
            choices.Name = config.Name;
            string values = string.Empty;
            ScoreHeaderConfig? tmp = config as ScoreHeaderConfig;

            if (CurrentScoreDisplay == ScoreDisplay.DisplayInsideCell && tmp is not null && tmp.HeaderType != ScoreHeaderType.Negative)
            {
                values = GetAnswerValue(tmp, answerConfig).ToString();
            }

            choices.AnswersValues = new List<string>(1) { values };

            DefaultValues.ApplyConfigDefaults(choices);
            layout.Add(choices);
        }

        return layout;
    }
}
