/*
 * Chooses and constructs the designer for one configuration element, based on the config's runtime
 * type. GetDesigner tests the config against each supported type in turn and returns on the first
 * match, passing each designer only the shared services its constructor takes. Designers for
 * containers, blocks, paragraphs, pages, answers and similar nested layouts get a NoClip overflow
 * strategy that is initialized after the designer exists, because the strategy is handed the
 * designer itself. Score groups and tables also switch on a sub-type. Any type or sub-type without
 * a designer ends in NotImplementedException.
 */
using System;
using System.Drawing;
using Aspose.OMR.Generation;
using Aspose.OMR.Generation.Config;
using Aspose.OMR.Generation.Config.Elements;
using Aspose.OMR.Generation.Config.Elements.CustomAnswerSheet;
using Aspose.OMR.Generation.Config.Elements.Parents;
using Aspose.OMR.Generation.Config.Elements.ScoreGroup;
using Aspose.OMR.Generation.Config.Elements.Table;
using Aspose.OMR.Generation.Config.Enums;
using Aspose.OMR.Generation.Drawers;
using Aspose.OMR.Generation.Designers;
using Aspose.OMR.Generation.Designers.Builders;
using Aspose.OMR.Generation.MovementVectors;
using Aspose.OMR.Generation.OverflowActions;

/// <summary>
/// Holds the services shared by the designers it creates; each GetDesigner call builds a new
/// designer from them.
/// </summary>
internal sealed class ElementBuilder : BaseBuilder
{
    private readonly BaseMovementVector movementVector;
    private readonly DefaultSetter defaultSetter;
    private readonly TemplateCreator templateCreator;
    private Graphics graphics;
    private readonly ImageDrawer imageDrawer;
    /// <summary>
    /// Given to several designers and to each NoClip strategy's Initialize.
    /// </summary>
    private readonly GlobalPageSettings globalPageSettings;
    private readonly GenerationResult generationResult;
    /// <summary>
    /// Given to most designers and to each NoClip strategy's Initialize.
    /// </summary>
    private readonly DesignDirector designDirector;

    internal ElementBuilder(BaseMovementVector movementVector, DefaultSetter defaultSetter, Graphics graphics,
                            TemplateCreator templateCreator, ImageDrawer imageDrawer,
                            GenerationResult generationResult,
                            DesignDirector designDirector, GlobalPageSettings globalPageSettings)
    {
        this.movementVector = movementVector;
        this.defaultSetter = defaultSetter;
        this.graphics = graphics;
        this.templateCreator = templateCreator;
        this.imageDrawer = imageDrawer;
        this.globalPageSettings = globalPageSettings;
        this.designDirector = designDirector;
        this.generationResult = generationResult;
    }

    /// <summary>
    /// The checks run in order, and the first match decides. If one config type derived from
    /// another, moving a check would change which designer that type gets. A null config fails
    /// every is test and reaches the final throw.
    /// </summary>
    internal override BaseElementDesigner GetDesigner(BaseConfig baseConfig)
    {
        if (baseConfig is AnswerSheetConfig)
        {
            return new ChoiceBoxDesigner2(movementVector, baseConfig as AnswerSheetConfig, graphics, templateCreator, defaultSetter, imageDrawer);
        }

        if (baseConfig is GridConfig)
        {
            return new GridElementDesigner(movementVector, baseConfig as GridConfig, graphics, templateCreator, defaultSetter, imageDrawer);
        }

        if (baseConfig is CustomAnswerSheetConfig)
        {
            return new CustomAnswerSheetDesigner(movementVector, baseConfig as CustomAnswerSheetConfig, graphics, templateCreator, defaultSetter, globalPageSettings, designDirector);
        }

        if (baseConfig is InputGroup)
        {
            return new InputGroupDesigner(movementVector, baseConfig as InputGroup, graphics, templateCreator, defaultSetter, designDirector, globalPageSettings);
        }

        if (baseConfig is ScoreGroupConfig)
        {
            // Only the Vertical score group type has a designer. Any other value falls out of the
            // switch and into the throw below it.
            var elementCast = (ScoreGroupConfig)baseConfig;
            switch (elementCast.ScoreGroupType)
            {
                case ScoreGroupType.Vertical:
                {
                    return new ScoreGroupDesigner(graphics, elementCast, templateCreator, defaultSetter, movementVector, designDirector, globalPageSettings);
                }
            }

            throw new NotImplementedException($"ScoreGroup for type {elementCast.ScoreGroupType}");
        }

        if (baseConfig is PositionedBlockConfig)
        {
            // The strategy and the designer refer to each other. The strategy goes into the
            // constructor first, and Initialize then receives the finished designer along with the
            // page settings and the director.
            var overlowStategy = new NoClip();
            // Positioned blocks also receive the content rectangle reported by the image drawer.
            var customClip = new PositionedBlockDesigner(
                movementVector,
                baseConfig as PositionedBlockConfig,
                graphics,
                templateCreator,
                defaultSetter,
                globalPageSettings,
                designDirector,
                imageDrawer.GetContentRectangle(),
                overlowStategy);
            overlowStategy.Initialize(globalPageSettings, designDirector, customClip);
            return customClip;
        }

        if (baseConfig is CompositeGridConfig)
        {
            // The composite grid takes its text font and brush directly from the default setter,
            // and the setter itself as well.
            return new CompositeGridDesigner(graphics, (CompositeGridConfig)baseConfig, defaultSetter.TextFont,
                                              templateCreator, defaultSetter.TextBrush, defaultSetter, movementVector);
        }

        if (baseConfig is ChoiceBoxConfig)
        {
            return new ChoiceBoxDesigner(movementVector, baseConfig as ChoiceBoxConfig, graphics, templateCreator,
                                          defaultSetter, imageDrawer, generationResult, globalPageSettings);
        }

        if (baseConfig is CheckBoxConfig)
        {
            return new CheckBoxDesigner(movementVector, baseConfig as CheckBoxConfig, graphics, templateCreator, defaultSetter, globalPageSettings);
        }

        if (baseConfig is TableConfig)
        {
            var tableConfig = (TableConfig)baseConfig;
            // Input and PositionBarcodes share TableDesigner, EqualCells uses
            // TableElementDesigner, and any other table type throws after the switch.
            switch (tableConfig.TableType)
            {
                case TableType.Input:
                case TableType.PositionBarcodes:
                {
                    return new TableDesigner(movementVector, tableConfig, graphics, templateCreator,
                                              defaultSetter, imageDrawer, designDirector, globalPageSettings);
                }

                case TableType.EqualCells:
                {
                    return new TableElementDesigner(movementVector, tableConfig, graphics, templateCreator, defaultSetter,
                                    designDirector, globalPageSettings);
                }
            }

            throw new NotImplementedException($"Table for type {tableConfig.TableType}");
        }

        if (baseConfig is TextConfig)
        {
            var textConfig = baseConfig as TextConfig;
            return new TextElementDesigner(movementVector, textConfig, graphics, templateCreator, defaultSetter, imageDrawer);
        }

        if (baseConfig is VerticalChoiceBoxConfig)
        {
            var verticalChoice = baseConfig as VerticalChoiceBoxConfig;

            // Same two-step setup as the positioned block: construct with the strategy, then
            // initialize the strategy with the designer.
            var overflowStategy = new NoClip();
            var customClip = new VerticalChoiceBoxDesigner(
                graphics, verticalChoice, templateCreator,
                defaultSetter, movementVector, designDirector,
                imageDrawer,
                overflowStategy);

            overflowStategy.Initialize(globalPageSettings, designDirector, customClip);
            return customClip;
        }

        if (baseConfig is ContentConfig)
        {
            return new ContentElementDesigner(movementVector, baseConfig as ContentConfig, graphics, templateCreator,
                                       defaultSetter, imageDrawer, globalPageSettings);
        }

        if (baseConfig is WriteInConfig)
        {
            return new WriteInElementDesigner(movementVector, baseConfig as WriteInConfig, graphics, templateCreator, defaultSetter, imageDrawer);
        }

        if (baseConfig is ContainerConfig)
        {
            var containerConfig = baseConfig as ContainerConfig;

            var overflowStategy = new NoClip();
            var customClip = new ContainerElementDesigner(
                movementVector, containerConfig, graphics,
                designDirector, overflowStategy,
                imageDrawer);
            overflowStategy.Initialize(globalPageSettings, designDirector, customClip);
            return customClip;
        }

        if (baseConfig is BlockConfig)
        {
            var blockConfig = baseConfig as BlockConfig;
            var overflowStategy = new NoClip();
            var customClip = new BlockDesigner(
                movementVector,
                blockConfig,
                graphics,
                templateCreator,
                defaultSetter,
                designDirector,
                imageDrawer, overflowStategy);
            overflowStategy.Initialize(globalPageSettings, designDirector, customClip);
            return customClip;
        }

        if (baseConfig is ParagraphConfig)
        {
            // The variable holds a paragraph config despite its name, and is scoped to this branch
            // only.
            var blockConfig = baseConfig as ParagraphConfig;
            var overflowStategy = new NoClip();
            var customClip = new ParagraphDesigner(movementVector, blockConfig, graphics, templateCreator,
                                                    defaultSetter, designDirector, globalPageSettings,
                                                    imageDrawer, overflowStategy);
            overflowStategy.Initialize(globalPageSettings, designDirector, customClip);
            return customClip;
        }

        if (baseConfig is PageConfig)
        {
            // The null-forgiving operator only silences nullable warnings; the is check above
            // already ensures the cast yields a value.
            var pageConfig = (baseConfig as PageConfig)!;

            var overflowStategy = new NoClip();
            var customClip = new PageElementDesigner(movementVector, pageConfig, graphics,
                                     templateCreator, defaultSetter, designDirector,
                                     imageDrawer, overflowStategy);

            overflowStategy.Initialize(globalPageSettings, designDirector, customClip);
            return customClip;
        }

        if (baseConfig is EmptyLineConfig)
        {
            // Empty lines need only the movement vector and their config, with no drawing
            // services.
            return new EmptyLineDesigner(movementVector, baseConfig as EmptyLineConfig);
        }

        if (baseConfig is ImageConfig)
        {
            return new ImageElementDesigner(movementVector, baseConfig as ImageConfig, graphics, templateCreator, defaultSetter, imageDrawer);
        }

        if (baseConfig is BarcodeConfig)
        {
            return new BarcodeDesigner(movementVector, baseConfig as BarcodeConfig, graphics, templateCreator, defaultSetter, imageDrawer);
        }

        if (baseConfig is AnswerConfig)
        {
            var answerConfig = baseConfig as AnswerConfig;
            var overflowStategy = new NoClip();
            // The answer designer takes neither graphics nor the template creator, but it gets the
            // same NoClip setup as the container designers.
            var result = new AnswerElementDesigner(answerConfig, defaultSetter, movementVector, designDirector, overflowStategy);
            overflowStategy.Initialize(globalPageSettings, designDirector, result);
            return result;
        }

        // Reached by any config that no check above matches, including null.
        throw new NotImplementedException($"Designer for type {baseConfig}");
    }
}
