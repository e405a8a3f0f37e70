/*
 * Maps each layout config object to the designer that lays it out. The shared movement vector,
 * graphics, template, defaults, director and page settings captured at construction are passed
 * along. GetDesigner tests the config type against a fixed chain and returns the first matching
 * designer. Types with no branch, score groups other than Maximized, and table types other than
 * Colors, Numbers and EqualCells throw NotImplementedException. Seven designers are given a Wrap
 * overflow action: positioned block, vertical choice box, container, block, paragraph, page and
 * answer. Each Wrap is initialized with its designer after both exist.
 */
using Aspose.OMR.Generation;
using Aspose.OMR.Generation.Config;
using Aspose.OMR.Generation.Config.Attributes;
using Aspose.OMR.Generation.Config.Elements;
using Aspose.OMR.Generation.Config.Elements.CustomAnswerSheet;
using Aspose.OMR.Generation.Config.Elements.Parents;
using Aspose.OMR.Generation.Config.Elements.ScoreGroup;
using Aspose.OMR.Generation.Config.Elements.Table;
using Aspose.OMR.Generation.Config.Enums;
using Aspose.OMR.Generation.Designers;
using Aspose.OMR.Generation.Designers.Builders;
using Aspose.OMR.Generation.Drawers;
using Aspose.OMR.Generation.MovementVectors;
using Aspose.OMR.Generation.OverflowActions;
using System;
using System.Drawing;

internal sealed class ElementDesignerBuilder : BaseBuilder
{
    private readonly BaseMovementVector _movementVector;
    private readonly DefaultSetter _defaultSetter;
    private readonly TemplateCreator _template;
    private Graphics _graphics;
    /// <summary>
    /// Optional. It is handed through to the designers that accept it.
    /// </summary>
    private readonly ImageDrawer? _graphicDrawer;
    private readonly DesignDirector _designDirector;
    private readonly GenerationResult _generationResult;
    /// <summary>
    /// Optional parent designer, null by default. It is passed only to the Wrap actions built
    /// below.
    /// </summary>
    private readonly ParentElementDesigner? _parentElementDesigner;
    private readonly GlobalPageSettings _globalPageSettings;

    internal ElementDesignerBuilder(BaseMovementVector movementVector, DefaultSetter defaultSetter,
        Graphics graphics, TemplateCreator template, ImageDrawer? graphicDrawer,
        GenerationResult generationResult, DesignDirector designDirector, GlobalPageSettings globalPageSettings,
        ParentElementDesigner? parentElementDesigner = null)
    {
        _designDirector = designDirector;
        _generationResult = generationResult;
        _movementVector = movementVector;
        _graphics = graphics;
        _defaultSetter = defaultSetter;
        _template = template;
        _graphicDrawer = graphicDrawer;
        _parentElementDesigner = parentElementDesigner;
        _globalPageSettings = globalPageSettings;
    }


    /// <summary>
    /// The chain returns at the first is-test that matches. A config that satisfies more than one
    /// test gets the designer of the earlier branch, so reordering branches can change which
    /// designer is built.
    /// </summary>
    internal override BaseElementDesigner? GetDesigner(BaseConfig config)
    {
        if (config is AnswerSheetConfig)
        {
            // Answer sheet configs get ChoiceBoxDesigner2, not the ChoiceBoxDesigner used for
            // ChoiceBoxConfig further down.
            return new ChoiceBoxDesigner2(_movementVector, config as AnswerSheetConfig, _graphics, _template, _defaultSetter, _graphicDrawer);
        }
        else if (config is GridConfig)
        {
            return new GridElementDesigner(_movementVector, config as GridConfig, _graphics, _template, _defaultSetter, _graphicDrawer);
        }
        else if (config is CustomAnswerSheetConfig)
        {
            // The custom answer sheet designer also receives the page settings and director, which
            // it needs for its per-row section layouters.
            return new CustomAnswerSheetDesigner(_movementVector, config as CustomAnswerSheetConfig, _graphics, _template, _defaultSetter, _globalPageSettings, _designDirector);
        }
        else if (config is InputGroup)
        {
            return new InputGroupDesigner(_movementVector, config as InputGroup, _graphics, _template, _defaultSetter, _designDirector, _globalPageSettings);
        }
        else if (config is ScoreGroupConfig)
        {
            var config_scoreGroup = config as ScoreGroupConfig;

            // Only the Maximized score group type has a designer. Every other type throws, and the
            // message names that type.
            if (config_scoreGroup.ScoreGroupType != ScoreGroupType.Maximized)
            {
                throw new NotImplementedException("Designer not implemented for type: " + config_scoreGroup.ScoreGroupType);
            }
            return new ScoreGroupDesigner(_graphics, config_scoreGroup, _template, _defaultSetter, _movementVector, _designDirector, _globalPageSettings);
        }
        else if (config is PositionedBlockConfig)
        {
            // The content rectangle of the image drawer is given to the positioned block designer
            // as its background area.
            Rectangle background = _graphicDrawer.GetContentRectangle();
            var overFlowAction = new Wrap();
            var positionedBlockDesigner = new PositionedBlockDesigner(_movementVector, config as PositionedBlockConfig, _graphics, _template, _defaultSetter, _globalPageSettings, _designDirector, background, overFlowAction);
            // The Wrap action is initialized only after the designer is built, because Initialize
            // needs the designer, while the designer's constructor needs the Wrap.
            overFlowAction.Initialize(_movementVector, _designDirector, positionedBlockDesigner, _parentElementDesigner, _globalPageSettings);
            return positionedBlockDesigner;
        }
        else if (config is CompositeGridConfig)
        {
            // The composite grid designer receives the default font and brush separately, together
            // with the DefaultSetter itself.
            return new CompositeGridDesigner(_graphics, config as CompositeGridConfig, _defaultSetter.TextFont, _template, _defaultSetter.TextBrush, _defaultSetter, _movementVector);
        }
        else if (config is ChoiceBoxConfig)
        {
            // The only designer in this chain that receives the GenerationResult.
            return new ChoiceBoxDesigner(_movementVector, config as ChoiceBoxConfig, _graphics, _template, _defaultSetter, _graphicDrawer, _generationResult, _globalPageSettings);
        }
        else if (config is CheckBoxConfig)
        {
            return new CheckBoxDesigner(_movementVector, config as CheckBoxConfig, _graphics, _template, _defaultSetter, _globalPageSettings);
        }
        else if (config is TableConfig)
        {
            var tableConfig = config as TableConfig;

            // Colors and Numbers tables use TableDesigner, EqualCells tables use
            // TableElementDesigner, and any other table type throws with its type in the message.
            if (tableConfig.TableType == TableType.Colors || tableConfig.TableType == TableType.Numbers)
                return new TableDesigner(_movementVector, tableConfig, _graphics, _template, _defaultSetter, _graphicDrawer, _designDirector,
                    _globalPageSettings);
            if (tableConfig.TableType == TableType.EqualCells)
                return new TableElementDesigner(_movementVector, tableConfig, _graphics, _template, _defaultSetter, _designDirector,
                    _globalPageSettings);
            throw new NotImplementedException($"Designer not implemented for type: {(tableConfig as TableConfig).TableType}");
        }
        else if (config is TextConfig)
        {
            var text = config as TextConfig;
            return new TextElementDesigner(_movementVector, text, _graphics, _template, _defaultSetter, _graphicDrawer);
        }
        else if (config is VerticalChoiceBoxConfig)
        {
            var vertchoicebox = config as VerticalChoiceBoxConfig;
            var overflowAction = new Wrap();
            // Same two-step Wrap setup as above: build the designer with the Wrap, then initialize
            // the Wrap with that designer and the parent.
            var verticalChoiceboxDesigner = new VerticalChoiceBoxDesigner(_graphics, vertchoicebox, _template, _defaultSetter, _movementVector, _designDirector, _graphicDrawer, overflowAction);
            overflowAction.Initialize(_movementVector, _designDirector, verticalChoiceboxDesigner, _parentElementDesigner, _globalPageSettings);
            return verticalChoiceboxDesigner;
        }
        else if (config is ContentConfig)
        {
            var content = config as ContentConfig;
            return new ContentElementDesigner(_movementVector, content, _graphics, _template, _defaultSetter, _graphicDrawer, _globalPageSettings);
        }
        else if (config is WriteInConfig)
        {
            var writeInConfig = config as WriteInConfig;
            return new WriteInElementDesigner(_movementVector, writeInConfig, _graphics, _template, _defaultSetter, _graphicDrawer);
        }
        else if (config is ContainerConfig)
        {
            var Container = config as ContainerConfig;
            Wrap overFlowAction = new Wrap();
            // The container designer receives no template or DefaultSetter, only the director, the
            // Wrap and the drawer.
            var containerDesigner = new ContainerElementDesigner(_movementVector, Container, _graphics, _designDirector, overFlowAction, _graphicDrawer);
            overFlowAction.Initialize(_movementVector, _designDirector, containerDesigner, _parentElementDesigner, _globalPageSettings);
            return containerDesigner;
        }
        else if (config is BlockConfig)
        {
            var block = config as BlockConfig;
            Wrap overFlowAction = new Wrap();
            var blockDesigner = new BlockDesigner(_movementVector, block, _graphics, _template, _defaultSetter, _designDirector, _graphicDrawer, overFlowAction);
            overFlowAction.Initialize(_movementVector, _designDirector, blockDesigner, _parentElementDesigner, _globalPageSettings);
            return blockDesigner;
        }
        else if (config is ParagraphConfig)
        {
            var paragraph = config as ParagraphConfig;
            Wrap wrapOverflowAction = new Wrap();
            // The paragraph designer additionally receives the page settings before its Wrap is
            // initialized.
            var paragraphDesigner = new ParagraphDesigner(_movementVector, paragraph, _graphics, _template, _defaultSetter, _designDirector, _globalPageSettings, _graphicDrawer, wrapOverflowAction);
            wrapOverflowAction.Initialize(_movementVector, _designDirector, paragraphDesigner, _parentElementDesigner, _globalPageSettings);
            return paragraphDesigner;
        }
        else if (config is PageConfig)
        {
            var page = config as PageConfig;
            Wrap overFlowAction = new Wrap();
            var pageDesigner = new PageElementDesigner(_movementVector, page, _graphics, _template, _defaultSetter, _designDirector, _graphicDrawer, overFlowAction);
            overFlowAction.Initialize(_movementVector, _designDirector, pageDesigner, _parentElementDesigner, _globalPageSettings);
            return pageDesigner;
        }
        else if (config is EmptyLineConfig)
        {
            var emptyLine = config as EmptyLineConfig;
            // An empty line needs only the movement vector and its config.
            return new EmptyLineDesigner(_movementVector, emptyLine);
        }
        else if (config is ImageConfig)
        {
            var image = config as ImageConfig;
            return new ImageElementDesigner(_movementVector, image, _graphics, _template, _defaultSetter, _graphicDrawer);
        }
        else if (config is BarcodeConfig)
        {
            var barcode = config as BarcodeConfig;
            return new BarcodeDesigner(_movementVector, barcode, _graphics, _template, _defaultSetter, _graphicDrawer);
        }
        else if (config is AnswerConfig)
        {
            var answer = config as AnswerConfig;

            Wrap wrap = new Wrap();
            // The answer designer receives no graphics, template or drawer. Its Wrap is
            // initialized afterwards like the others.
            AnswerElementDesigner answerDesigner = new AnswerElementDesigner(answer, _defaultSetter, _movementVector, _designDirector, wrap);
            wrap.Initialize(_movementVector, _designDirector, answerDesigner, _parentElementDesigner, _globalPageSettings);

            return answerDesigner;
        }
        else
        {
            // Any other config type ends here, and its ToString text appears in the message.
            throw new NotImplementedException($"Designer not implemented for type: {config}");
        }
    }
}
