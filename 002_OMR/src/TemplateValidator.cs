/*
 * Checks and normalises a template configuration tree before generation. The constructor requires
 * every configured image path to exist on disk. EnsureLeadingEmptyLine wraps root children in a
 * page if none exists, puts an empty line first on that page, then walks the tree recursively.
 * Structural errors throw InvalidConfigurationException; elements failing softer checks are
 * removed from their parent's children. Zero-height empty lines and inserted leading lines are
 * collected during the walk, and ApplyEmptyLineHeights sets their heights afterwards, so it must
 * be called after EnsureLeadingEmptyLine.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aspose.OMR.Api;
using Aspose.OMR.Exceptions;
using Aspose.OMR.Generation;
using Aspose.OMR.Generation.Config;
using Aspose.OMR.Generation.Config.Elements;
using Aspose.OMR.Generation.Config.Elements.Parents;
using Aspose.OMR.Generation.Config.Elements.CustomAnswerSheet;
using Aspose.OMR.Generation.Config.Elements.ScoreGroup;
using Aspose.OMR.Generation.Config.Enums;
using Aspose.OMR.Generation.Drawers;

internal sealed class TemplateValidator
{
    /// <summary>
    /// Image paths confirmed to exist on disk. The field is null when the configuration had no
    /// ImagesPaths, and CheckImageExisting then throws for any image not found in the collection.
    /// </summary>
    private readonly string[] imagesIndices;

    /// <summary>
    /// Empty lines whose Height was zero when walked; they later receive topOffset.
    /// </summary>
    private List<EmptyLineConfig> newEmptyLines = new List<EmptyLineConfig>();
    /// <summary>
    /// Leading lines inserted by EnsureLeadingEmptyLine; they later receive rightOffset.
    /// </summary>
    private List<EmptyLineConfig> emptyLines = new List<EmptyLineConfig>();

    /// <summary>
    /// Constructor for checker.
    /// </summary>
    /// <param name="configuration">Global template generation settings.</param>
    internal TemplateValidator(GlobalPageSettings configuration, ImageCollection images = null)
    {
        // The collection is consulted before any file path when resolving image names.
        ImagesFolderLocation = images;
        if (configuration.ImagesPaths != null)
        {
            // CheckPaths throws on the first missing file, so construction fails instead of
            // keeping a partial list.
            imagesIndices = CheckPaths(configuration.ImagesPaths);
        }
    }

    /// <summary>
    /// Get or set an images collection instead of physical locations.
    /// </summary>
    private ImageCollection ImagesFolderLocation { get; set; }

    /// <summary>
    /// Apply changes to empty line config.
    /// </summary>
    internal void ApplyEmptyLineHeights(ImageDrawer imageDrawer)
    {
        // newEmptyLines is handled first, so a line that sits in both lists ends with rightOffset.
        foreach (EmptyLineConfig line in newEmptyLines)
        {
            line.Height = imageDrawer.topOffset;
        }

        foreach (EmptyLineConfig line in emptyLines)
        {
            line.Height = imageDrawer.rightOffset;
        }
    }

    /// <summary>
    /// Check model for empty values.
    /// </summary>
    /// <param name="modelRoot">Model to check.</param>
    internal void EnsureLeadingEmptyLine(TemplateConfig modelRoot)
    {
        // If Children is null, firstPage is null and a page is created whose Children is also
        // null, so no leading line is inserted.
        var firstPage = modelRoot.Children?.FirstOrDefault(child => child is PageConfig);
        if (!(firstPage is PageConfig pageConfig))
        {
            // All existing root children move under the new page, which becomes the root's only
            // child.
            List<BaseConfig> childrens = modelRoot.Children;
            modelRoot.Children = new List<BaseConfig>();
            pageConfig = new PageConfig {Children = childrens};
            modelRoot.Children.Add(pageConfig);
        }

        // If the inserted line still has zero height during the walk, CheckEmptyLine also records
        // it in newEmptyLines.
        if (pageConfig.Children != null && pageConfig.Children.Count > 0 &&
            !(pageConfig.Children[0] is EmptyLineConfig))
        {
            var newLine = new EmptyLineConfig();
            emptyLines.Add(newLine);
            pageConfig.Children.Insert(0, newLine);
        }

        // The walk's result for the root is ignored; its only effect is pruning failed elements
        // and filling the empty-line lists.
        CheckParentConfig(modelRoot);
    }

    /// <summary>
    /// Recursive groups and their children checking. Recursion is used so that it was more clear what exactly is being checked.
    /// </summary>
    /// <param name="element">Configuration element.</param>
    private bool CheckConfigElement(BaseConfig element)
    {
        // Returning false makes the parent drop a null child.
        if (element == null) return false;
        if (element is ParentConfig parentConfig)
            return CheckParentConfig(parentConfig);
        return CheckConfigSelf(element); //It is a simple element
    }

    /// <summary>
    /// Returns false to drop the element (barcode without a valid license, image without a resolved
    /// path, negative-height empty line) and throws on invalid structure. Every type check applies,
    /// so an element matching several types must pass each one, except where an early return ends
    /// the checks.
    /// </summary>
    private bool CheckConfigSelf(BaseConfig element)
    {
        if (element is BarcodeConfig)
        {
            return LicenseChecker.IsValid();
        }

        if (element is ImageConfig)
        {
            //Check if image exists
            var imageConfig = (ImageConfig)element;
            // Path is overwritten with the resolved file path, or with the name itself when the
            // image comes from the collection.
            imageConfig.Path = CheckImageExisting(imageConfig.Name);
            return !string.IsNullOrWhiteSpace(imageConfig.Path);
        }

        if (element is EmptyLineConfig emptyLine)
        {
            return CheckEmptyLine(emptyLine);
        }

        if (element is CustomAnswerSheetConfig custom)
        {
            // Without Proportions the element is accepted immediately and all later checks are
            // skipped.
            if (custom.Proportions == null)
                return true;

            // The first CustomRowConfig child defines the cell count that Proportions must match.
            if (!(custom.Children.FirstOrDefault(item => item is CustomRowConfig) is CustomRowConfig child1))
            {
                throw new InvalidConfigurationException("CustomAnswerSheet child part missing");
            }

            if (custom.Proportions.Count != child1.Children.Count)
            {
                throw new InvalidConfigurationException(
                    $"CustomAnswerSheet setting Proportions cells count {custom.Proportions.Count} != CustomAnswerSheet children configuration cells count {child1.Children.Count}");
            }

            // For example, [30, 30, 40] sums to 100 and passes.
            int sum = custom.Proportions.Aggregate((i, j) => i + j);
            if (sum != 100)
            {
                throw new InvalidConfigurationException(
                    $"CustomAnswerSheetConfig.Proportions sum equal {sum}. Sum of proportions must be 100.");
            }
        }

        if (element is BubbleArrayConfig)
        {
            var bubbleConfig = element as BubbleArrayConfig;

            if (bubbleConfig.AnswersValues == null || bubbleConfig.AnswersValues.Count == 0)
                throw new InvalidConfigurationException("Empty answer value string");
            if (bubbleConfig.RecognitionValues != null &&
                bubbleConfig.RecognitionValues.Count != bubbleConfig.AnswersValues.Count)
                throw new InvalidConfigurationException("Answer value string and Recognition value do not match:" +
                                                        bubbleConfig.Name);
            // A Height of zero or less skips this check; with VerticalPadding 10, any positive
            // Height must be at least 20.
            if (bubbleConfig.Height > 0 && bubbleConfig.Height < bubbleConfig.VerticalPadding * 2)
                throw new InvalidConfigurationException(
                    "BubbleArrayConfig height must be greater than two VerticalPadding in " + bubbleConfig.Name);
        }

        if (element is ScoreQuestionConfig)
        {
            var question = element as ScoreQuestionConfig;

            if (question.Children == null)
            {
                throw new InvalidConfigurationException(
                    $"Block {question.Name} should contain ScoreRow or ScoreColumns.");
            }

            // Only ScoreHeaderConfig children count as columns; other children are ignored in
            // every count below.
            List<BaseConfig> allChildren = question.Children.Where(base1 => base1 is ScoreHeaderConfig).ToList();

            int amountCount = allChildren.Where(base1 => (base1 as ScoreHeaderConfig)?.HeaderType == ScoreHeaderType.Amount).Count();
            if (amountCount > 0 && question.ScoreDisplay != ScoreDisplay.DisplayAsExtraColumn)
            {
                throw new InvalidConfigurationException($"Block {question.Name} should be set as vertical");
            }

            if (amountCount > 1)
                throw new InvalidConfigurationException(
                    $"Block {question.Name} should be only with one amount column");

            if (question.Proportions != null && question.Proportions.Count > 0)
            {
                // This check only sees explicit Proportions, because it runs before the defaults
                // are derived.
                int proportionsSum = question.Proportions.Aggregate((i, j) => i + j);
                if (proportionsSum != 100)
                {
                    throw new InvalidConfigurationException(
                        $"Block {question.Name}.Proportions sum must be 100, sum equal {proportionsSum}");
                }
            }

            int questionsCount = allChildren.Where((base1) => (base1 as ScoreHeaderConfig)?.HeaderType == ScoreHeaderType.Question).Count();

            // Derived defaults give a question column 30 and split 70 evenly by integer division
            // among the other headers. Headers Question, Points and Amount give [30, 35, 35]. Two
            // headers with no question header give [30, 35, 35], the leading 30 being an added
            // question-number column. Three non-question headers give 30 + 23 × 3 = 99.
            if (question.Proportions == null || question.Proportions.Count == 0)
            {
                if (allChildren.Count == 0)
                {
                    throw new InvalidConfigurationException(
                        $"Block {question.Name} should contain score headers or Proportions.");
                }

                int otherCount = allChildren.Count - questionsCount;
                question.Proportions = new List<int>(allChildren.Count + 1);
                if (questionsCount == 0)
                    question.Proportions.Add(30); //. Question column 30%
                int childrenWidth = otherCount > 0 ? (100 - 30) / otherCount : 0;
                question.Proportions.AddRange(allChildren.Select((c) =>
                    (c as ScoreHeaderConfig)?.HeaderType == ScoreHeaderType.Question ? 30 : childrenWidth));
            }

            if(questionsCount > 1)
            {
                throw new InvalidConfigurationException(
                    $"Block {question.Name} should be only with one question column");
            }

            // Without a question header, the first Proportions entry is the implicit
            // question-number column, so one extra entry is required.
            if (questionsCount == 0 && question.Proportions.Count != allChildren.Count + 1)
            {
                throw new InvalidConfigurationException(
                    $"Block {question.Name}.Proportions cells count {question.Proportions.Count} != children count {allChildren.Count + 1} with QuestionNum column");
            }

            if (questionsCount == 1 && question.Proportions.Count != allChildren.Count)
            {
                throw new InvalidConfigurationException(
                    $"Block {question.Name}.Proportions cells count {question.Proportions.Count} != children count {allChildren.Count} with QuestionNum column");
            }
        }

        if (element is ContainerConfig)
        {
            var container = element as ContainerConfig;

            // Exactly one of the two must be set; any non-zero ColumnsCount, negative included,
            // counts as set.
            bool lineFlag = container.Proportions != null && container.Proportions.Count > 0;
            bool columnFlag = container.ColumnsCount != 0;
            if (lineFlag && columnFlag)
            {
                throw new InvalidConfigurationException(
                    $"Container cannot contain both Proportions and ColumnsCount. {container.Name} belongs to both.");
            }

            if (!lineFlag && !columnFlag)
            {
                throw new InvalidConfigurationException(
                    $"Container must contain either Proportions or ColumnsCount. {container.Name} belongs to neither.");
            }

            if (lineFlag)
            {
                int sum = container.Proportions.Aggregate((i, j) => i + j);
                if (sum != 100)
                {
                    throw new InvalidConfigurationException(
                        $"{container.Name}.Proportions sum equal {sum}. Sum of proportions must be 100.");
                }
            }
        }

        if (element is TableContentConfig)
        {
            var table = (TableContentConfig) element;

            // A zero Row or Column is treated as unset.
            if (table.Row == 0 || table.Column == 0)
            {
                throw new InvalidConfigurationException(
                    $"TableContentConfig {table.Name} should have unempty Row and Column properties");
            }
        }

        if (element is CompositeGridConfig)
        {
            var grid = (CompositeGridConfig) element;
            // Any multiple of 90 passes the modulo test, including negatives and values above 270.
            if (grid.RotationAngle != 0 && grid.RotationAngle % 90 != 0)
            {
                throw new InvalidConfigurationException(
                    $"{grid.Name}.RotationAngle only 0/90/180/270 supported, actual {grid.RotationAngle}");
            }

            // Every ExtraRow row must be non-null, non-empty, as long as the first row, and
            // exactly ColumnsCount wide.
            if (grid.ExtraRow != null && grid.ExtraRow.Length != 0)
            {
                if (grid.ExtraRow[0] == null || grid.ExtraRow[0].Length == 0)
                {
                    throw new InvalidConfigurationException($"{grid.Name}.ExtraRow[{0}]  must exist");
                }

                int columns = grid.ExtraRow[0].Length;
                for (int rowIndex = 0; rowIndex < grid.ExtraRow.Length; rowIndex++)
                {
                    if (grid.ExtraRow[rowIndex] == null || grid.ExtraRow[rowIndex].Length == 0)
                    {
                        throw new InvalidConfigurationException($"{grid.Name}.ExtraRow[ {rowIndex} ]  must exist");
                    }

                    if (grid.ExtraRow[rowIndex].Length != columns)
                    {
                        throw new InvalidConfigurationException(
                            $"{grid.Name}.ExtraRow has different colunms count in it's rows");
                    }

                    if (grid.ExtraRow[rowIndex].Length != grid.ColumnsCount)
                    {
                        throw new InvalidConfigurationException($"{grid.Name}.ExtraRow rows must be as wide as grid");
                    }
                }
            }
        }

        if (element is PositionedBlockConfig)
        {
            PositionedBlockConfig element1 = element as PositionedBlockConfig;
            if (element1.Children == null || element1.Children.Count < 1)
            {
                throw new InvalidConfigurationException(
                    $"{element1.Name} shoul have atleast one child element");
            }
        }

        return true;
    }

    /// <summary>
    /// Zero height is recorded so it can be filled in later; negative heights drop the line;
    /// positive heights are kept as they are.
    /// </summary>
    private bool CheckEmptyLine(EmptyLineConfig emptyLineConfig)
    {
        if (emptyLineConfig.Height == 0)
        {
            newEmptyLines.Add(emptyLineConfig);
            return true;
        }

        return emptyLineConfig.Height > 0;
    }

    /// <summary>
    /// The group is checked first. If it fails, no child is checked and its children list becomes
    /// empty. The return value is the group's own result, so a group stays in its parent even when
    /// all its children are dropped. An empty group returns its self-check without its Children
    /// being replaced.
    /// </summary>
    private bool CheckParentConfig(ParentConfig group)
    {
        if (group.Children == null || group.Children.Count == 0) return CheckConfigSelf(group);
        bool flag = CheckConfigSelf(group);
        var newChilds = new List<BaseConfig>(group.Children.Count);
        foreach (BaseConfig child in group.Children)
        {
            bool childCheate = flag && CheckConfigElement(child);
            if (childCheate)
            {
                newChilds.Add(child);
            }
        }

        group.Children = newChilds;
        return flag;
    }

    /// <summary>
    /// This method can take relative path (e.g. only file name) and search among all locations for it.
    /// </summary>
    /// <param name="name">Name of the image to search for.</param>
    private string CheckImageExisting(string name)
    {
        // Resolution order is an exact collection lookup, then a case-insensitive match on file
        // name with extension, then on file name without extension. For example, "logo.png"
        // matches ".../Logo.png" in the first pass, and "logo" matches it in the second.
        if (ImagesFolderLocation != null && ImagesFolderLocation.TryGetImage(name, out MemoryStream _))
        {
            return name;
        }

        if (imagesIndices == null || name.Length == 0)
        {
            throw new InvalidConfigurationException($"Изображение {name} отсутствует в проекте.");
        }

        for (int i = 0; i < imagesIndices.Length; ++i)
        {
            string location = Path.GetFileName(imagesIndices[i]);
            if (location.ToLowerInvariant().Equals(name.ToLowerInvariant()))
            {
                return imagesIndices[i];
            }
        }

        for (int i = 0; i < imagesIndices.Length; ++i)
        {
            string location = Path.GetFileNameWithoutExtension(imagesIndices[i]);
            if (location.ToLowerInvariant().Equals(name.ToLowerInvariant()))
            {
                return imagesIndices[i];
            }
        }

        throw new InvalidConfigurationException($"Изображение {name} отсутствует в проекте.");
    }

    /// <summary>
    /// Realized in case where ImagePaths is not empty.
    /// </summary>
    private string[] CheckPaths(string[] paths)
    {
        var pathsList = new List<string>();
        for (int i = 0; i < paths.Length; ++i)
        {
            if (File.Exists(paths[i]))
            {
                pathsList.Add(paths[i]);
            }
            else
            {
                throw new InvalidConfigurationException($"Изображения по пути {paths[i]} в проекте отсутствуют.");
            }
        }

        return pathsList.ToArray();
    }
}
