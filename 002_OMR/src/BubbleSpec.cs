/*
 * Describes one bubble to draw or read: its size, type, values, labels and cell size. Each static
 * factory copies type, and most copy size, from one kind of element config. Each factory puts
 * exactly one entry in the value list. Fields a factory does not set keep their defaults, so
 * callers must expect null labels or an empty cell size.
 */
using System.Collections.Generic;
using System.Drawing;
using Aspose.OMR.Generation;
using Aspose.OMR.Generation.Config.Elements;
using Aspose.OMR.Generation.Config.Elements.Parents;
using Aspose.OMR.Generation.Config.Enums;

internal sealed class BubbleSpec
{
    private BubbleSize _bubbleSize;
    /// <summary>
    /// Backs the cell-size accessors. Only FromAnswer sets it; the other factories leave it as an
    /// empty Size.
    /// </summary>
    private Size _difference;
    private List<string> _indexes;
    /// <summary>
    /// Backs the label accessors. It stays null unless FromValueAndLabel or FromAnswer built the
    /// spec, so GetLabels can return null.
    /// </summary>
    private List<string> _questionNames;
    private BubbleType _bubbleType;

    public BubbleSpec() { }

    internal BubbleSize GetBubbleSize() => _bubbleSize;

    internal void SetBubbleSize(BubbleSize value) => _bubbleSize = value;

    internal Size GetCellSize() => _difference;

    internal void SetCellSize(Size value) => _difference = value;

    internal List<string> GetValues() => _indexes;

    internal void SetValues(List<string> value) => _indexes = value;

    internal List<string> GetLabels() => _questionNames;

    internal void SetLabels(List<string> value) => _questionNames = value;

    internal BubbleType GetBubbleType() => _bubbleType;

    internal void SetBubbleType(BubbleType value) => _bubbleType = value;

    internal static BubbleSpec FromAnswerSheet(AnswerSheetConfig answerSheetConfig, string indexContent)
    {
        BubbleSpec result = new BubbleSpec();
        result.SetBubbleSize(answerSheetConfig.BubbleSize);
        result.SetValues(new List<string>() { indexContent });
        result.SetBubbleType(answerSheetConfig.BubbleType);
        return result;
    }

    internal static BubbleSpec FromCustomTrigger(CustomTriggerConfig customTriggerConfig)
    {
        BubbleSpec gridConfigParsingResult = new BubbleSpec();
        gridConfigParsingResult.SetBubbleSize(customTriggerConfig.BubbleSize);
        // The value list holds one empty string, not an empty list, so it still has exactly one
        // entry like every other factory's result.
        gridConfigParsingResult.SetValues(new List<string>() { string.Empty });
        gridConfigParsingResult.SetBubbleType(customTriggerConfig.BubbleType);
        return gridConfigParsingResult;
    }

    internal static BubbleSpec FromCheckBox(CheckBoxConfig checkBoxConfig)
    {
        BubbleSpec gridConfigParsingResult = new BubbleSpec();
        gridConfigParsingResult.SetBubbleSize(checkBoxConfig.BubbleSize);
        gridConfigParsingResult.SetBubbleType(checkBoxConfig.BubbleType);
        gridConfigParsingResult.SetValues(new List<string>() { string.Empty });
        return gridConfigParsingResult;
    }

    internal static BubbleSpec FromCompositeGrid(CompositeGridConfig config, string value)
    {
        BubbleSpec result = new BubbleSpec();
        result.SetBubbleSize(config.BubbleSize);
        result.SetBubbleType(config.BubbleType);
        result.SetValues(new List<string>(1) { value });
        return result;
    }

    internal static BubbleSpec FromGrid(GridConfig config, char value)
    {
        BubbleSpec result = new BubbleSpec();
        result.SetBubbleSize(config.BubbleSize);
        result.SetBubbleType(config.BubbleType);
        // The grid character becomes a one-character string; for example, 'B' gives "B".
        result.SetValues(new List<string>(1) { value.ToString() });
        return result;
    }

    internal static BubbleSpec FromValueAndLabel(BubbleSheetConfig config, string labelIndex, string labelContent)
    {
        BubbleSpec result = new BubbleSpec();
        result.SetBubbleSize(config.BubbleSize);
        result.SetBubbleType(config.BubbleType);
        result.SetValues(new List<string>(1) { labelIndex });
        result.SetLabels(new List<string>(1) { labelContent });
        return result;
    }

    internal static BubbleSpec FromAnswer(AnswerConfig config, Size difference)
    {
        // The fields are set directly and no bubble size is copied, so GetBubbleSize returns the
        // enum's default. The difference argument becomes the cell size, and the answer name
        // becomes the only label.
        BubbleSpec result = new BubbleSpec() { _bubbleType = config.BubbleType, _indexes = new List<string>(1) { string.Empty }, _difference = difference, _questionNames = new List<string>(1) { config.Name } };
        return result;
    }
}
