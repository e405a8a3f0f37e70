/*
 * Turns an element configuration into the designer object that draws it. Every designer gets the
 * shared context fixed at construction: movement vector, default settings, graphics surface,
 * template, image drawer, design director, generation result and page settings, each passed only
 * to the designers whose constructors take it. GetDesigner chooses by the configuration's runtime
 * type, and for score groups and tables also by a sub-type. Designers that lay out nested content
 * get a new Clip. The Clip is initialized with the same context and the finished designer, because
 * the designer and clip refer to each other. Unknown configurations and unsupported sub-types
 * throw NotImplementedException.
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
using Aspose.OMR.Generation.Designers;
using Aspose.OMR.Generation.Designers.Builders;
using Aspose.OMR.Generation.Drawers;
using Aspose.OMR.Generation.MovementVectors;
using Aspose.OMR.Generation.OverflowActions;

internal sealed class ElementDesignerFactory : BaseBuilder
{
    private readonly BaseMovementVector _movement;

    private readonly DefaultSetter _defaultSetter;

    private readonly TemplateCreator _template;

    /// <summary>
    /// The graphics surface is not readonly, unlike the other context fields. It is assigned only
    /// through SetGR, which the constructor calls.
    /// </summary>
    private Graphics _gr;

    private readonly ImageDrawer _imageDrawer;

    private readonly DesignDirector _director;

    private readonly GenerationResult _result;

    /// <summary>
    /// This is optional and stays null when the constructor is called without it.
    /// </summary>
    private readonly ParentElementDesigner _parentElementDesigner;
   	private readonly GlobalPageSettings _pageSettings;
    /// <summary>
    /// Only stores the shared context; no designer is created until GetDesigner is called.
    /// </summary>
    internal ElementDesignerFactory(
        BaseMovementVector vector, 
        DefaultSetter defaultSetter, 
        Graphics gr, 
        TemplateCreator template, 
        ImageDrawer imageDrawer, 
        GenerationResult result, 
        DesignDirector director, 
       GlobalPageSettings pageSettings,  
        ParentElementDesigner? parentElementDesigner = null )
    {
        _director = director;
        _result = result;
        _movement = vector;
        SetGR(gr);
        _defaultSetter = defaultSetter;
        _template = template;
        _imageDrawer = imageDrawer;
        _parentElementDesigner = parentElementDesigner;
        _pageSettings = pageSettings;
    }

    private BaseMovementVector Movement() => _movement;
    private DefaultSetter DefaultSetter() => _defaultSetter;
    private TemplateCreator Template() => _template;
    private Graphics GetGR() => _gr;
    private void SetGR(Graphics gr) => _gr = gr;

    private ImageDrawer ImageDrawer() => _imageDrawer;

    private DesignDirector DesignDirector() => _director;

    private GenerationResult GetResult() => _result;

    private ParentElementDesigner? ParentElementDesigner() => _parentElementDesigner;

    private GlobalPageSettings GlobalPageSettings() => _pageSettings;
    /// <summary>
    /// Cases are tested in order, so the first type pattern the configuration matches picks the
    /// designer. Each branch casts with "as" to the type it just matched, so the cast cannot yield
    /// null there.
    /// </summary>
    internal override BaseElementDesigner GetDesigner(BaseConfig elementConfig)
    {
        switch (elementConfig)
        {
            // An AnswerSheetConfig goes to ChoiceBoxDesigner2, while a ChoiceBoxConfig is handled
            // further down by ChoiceBoxDesigner.
            case AnswerSheetConfig:
                return new ChoiceBoxDesigner2(Movement(), elementConfig as AnswerSheetConfig, GetGR(), Template(), DefaultSetter(), ImageDrawer());

            case GridConfig:
                return new GridElementDesigner(Movement(), elementConfig as GridConfig, GetGR(), Template(), DefaultSetter(), ImageDrawer());

            case CustomAnswerSheetConfig: 
                return new CustomAnswerSheetDesigner(Movement(), (elementConfig as CustomAnswerSheetConfig)!, GetGR(), Template(), DefaultSetter(), GlobalPageSettings(), DesignDirector());

            case InputGroup:
                return new InputGroupDesigner(Movement(), (elementConfig as InputGroup)!, GetGR(), Template(), DefaultSetter(), DesignDirector(), GlobalPageSettings());

            case ScoreGroupConfig:
                ScoreGroupConfig config;
                // Only the Percentage score group type has a designer; any other value throws with
                // that value in the message.
                switch ((config = elementConfig as ScoreGroupConfig).ScoreGroupType)
                {
                    case ScoreGroupType.Percentage:
                        return new ScoreGroupDesigner(GetGR(), config, Template(), DefaultSetter(), Movement(), DesignDirector(), GlobalPageSettings());

                    default:
                        throw new NotImplementedException("Unexpected value: " + config.ScoreGroupType);
                }

            case PositionedBlockConfig:
                // The content rectangle is read from the image drawer when the designer is created
                // and passed to it together with a new Clip.
                Rectangle rectangle = ImageDrawer().GetContentRectangle();
                Clip clip = new Clip();
                PositionedBlockDesigner positionedBlockDesigner = new PositionedBlockDesigner(Movement(), elementConfig as PositionedBlockConfig, GetGR(), Template(), DefaultSetter(), GlobalPageSettings(), DesignDirector(), rectangle, clip);
                // The clip can only be initialized once the designer exists, because it takes the
                // designer as an argument, and the designer already holds that clip. Vertical
                // choice boxes, containers, blocks, paragraphs, pages and answers repeat the same
                // two steps.
                clip.Initialize(Movement(), DesignDirector(), GlobalPageSettings(), GetGR(), positionedBlockDesigner);
                return positionedBlockDesigner;

            case CompositeGridConfig:
                // The composite grid takes the text font and text brush from the default setter as
                // separate arguments as well as the setter itself. It gets no image drawer or page
                // settings.
                return new CompositeGridDesigner(GetGR(), elementConfig as CompositeGridConfig, DefaultSetter().TextFont, Template(), DefaultSetter().TextBrush, DefaultSetter(), Movement());
            
            case ChoiceBoxConfig:
                // Of all the designers built here, only ChoiceBoxDesigner receives the generation
                // result.
                return new ChoiceBoxDesigner(Movement(), elementConfig as ChoiceBoxConfig, GetGR(), Template(), DefaultSetter(), ImageDrawer(), GetResult(), GlobalPageSettings());

            case CheckBoxConfig:
                return new CheckBoxDesigner(Movement(), elementConfig as CheckBoxConfig, GetGR(), Template(), DefaultSetter(), GlobalPageSettings());
            
            case TableConfig:
                TableConfig tableConfig = elementConfig as TableConfig;
                // Constitutional and Default tables share TableDesigner, and EqualCells uses
                // TableElementDesigner. Any other table type throws.
                switch (tableConfig.TableType)
                {
                    case TableType.Constitutional:
                    case TableType.Default:
                        return new TableDesigner(Movement(), tableConfig, GetGR(), Template(), DefaultSetter(), ImageDrawer(), DesignDirector(), GlobalPageSettings());
                    
                    case TableType.EqualCells:
                        return new TableElementDesigner(Movement(), tableConfig, GetGR(), Template(), DefaultSetter(), DesignDirector(), GlobalPageSettings());
                    
                    default:
                        throw new NotImplementedException("Unexpected value: " + tableConfig.TableType);
                }

            case TextConfig:
                TextConfig textConfig = elementConfig as TextConfig;
                return new TextElementDesigner(Movement(), textConfig, GetGR(), Template(), DefaultSetter(), ImageDrawer());

            case VerticalChoiceBoxConfig:
                VerticalChoiceBoxConfig verticalChoiceBoxConfig = elementConfig as VerticalChoiceBoxConfig;
                Clip clipForVertical = new Clip();
                VerticalChoiceBoxDesigner verticalDesigner = new VerticalChoiceBoxDesigner(GetGR(), verticalChoiceBoxConfig, Template(), DefaultSetter(), Movement(), DesignDirector(), ImageDrawer(), clipForVertical);
                clipForVertical.Initialize(Movement(), DesignDirector(), GlobalPageSettings(), GetGR(), verticalDesigner);
                return verticalDesigner;

            case ContentConfig:
                ContentConfig contentConfig = elementConfig as ContentConfig;
                return new ContentElementDesigner(Movement(), contentConfig, GetGR(), Template(), DefaultSetter(), ImageDrawer(), GlobalPageSettings());
            
            case WriteInConfig:
                WriteInConfig writeInConfig = elementConfig as WriteInConfig;
                return new WriteInElementDesigner(Movement(), writeInConfig, GetGR(), Template(), DefaultSetter(), ImageDrawer());

            case ContainerConfig:
                ContainerConfig containerConfig = elementConfig as ContainerConfig;
                Clip clip3 = new Clip();
                // Unlike the other clip-based designers, the container designer gets no template
                // or default setter.
                ContainerElementDesigner containerDesigner = new ContainerElementDesigner(Movement(), containerConfig, GetGR(), DesignDirector(), clip3, ImageDrawer());
                clip3.Initialize(Movement(), DesignDirector(), GlobalPageSettings(), GetGR(), containerDesigner);
                return containerDesigner;

            case BlockConfig:
                BlockConfig blockConfig = elementConfig as BlockConfig;
                Clip clip4 = new Clip();
                BlockDesigner blockDesigner = new BlockDesigner(Movement(), blockConfig, GetGR(), Template(), DefaultSetter(), DesignDirector(), ImageDrawer(), clip4);
                clip4.Initialize(Movement(), DesignDirector(), GlobalPageSettings(), GetGR(), blockDesigner);
                return blockDesigner;

            case ParagraphConfig:
                ParagraphConfig paragraphConfig = elementConfig as ParagraphConfig;
                Clip clip5 = new Clip();
                ParagraphDesigner paragraphDesigner = new ParagraphDesigner(Movement(), paragraphConfig, GetGR(), Template(), DefaultSetter(), DesignDirector(), GlobalPageSettings(), ImageDrawer(), clip5);
                clip5.Initialize(Movement(), DesignDirector(), GlobalPageSettings(), GetGR(), paragraphDesigner);
                return paragraphDesigner;

            case PageConfig:
                PageConfig pageConfig = elementConfig as PageConfig;
                Clip clip6 = new Clip();
                PageElementDesigner pageDesigner = new PageElementDesigner(Movement(), pageConfig, GetGR(), Template(), DefaultSetter(), DesignDirector(), ImageDrawer(), clip6);
                clip6.Initialize(Movement(), DesignDirector(), GlobalPageSettings(), GetGR(), pageDesigner);
                return pageDesigner;

            case EmptyLineConfig:
                EmptyLineConfig emptyLineConfig = elementConfig as EmptyLineConfig;
                // An empty line needs only the movement vector and its configuration, with no
                // graphics, template or defaults.
                return new EmptyLineDesigner(Movement(), emptyLineConfig!);

            case ImageConfig:
                ImageConfig imageConfig = elementConfig as ImageConfig;
                return new ImageElementDesigner(Movement(), imageConfig, GetGR(), Template(), DefaultSetter(), ImageDrawer());

            case BarcodeConfig:
                BarcodeConfig barcodeConfig = elementConfig as BarcodeConfig;
                return new BarcodeDesigner(Movement(), barcodeConfig, GetGR(), Template(), DefaultSetter(), ImageDrawer());

            case AnswerConfig:
                AnswerConfig answerConfig = elementConfig as AnswerConfig;
                Clip  clip7 = new Clip();
                // The answer designer gets the defaults, movement, director and clip, but no
                // graphics surface; that surface reaches the clip only through Initialize below.
                AnswerElementDesigner solution = new AnswerElementDesigner(answerConfig, DefaultSetter(), Movement(), DesignDirector(), clip7);
                clip7.Initialize(Movement(), DesignDirector(), GlobalPageSettings(), GetGR(), solution);
                return solution;

            default:
                // The message includes the configuration's ToString() text so the unsupported
                // element can be identified.
                throw new NotImplementedException($"Cannot get designer for element: {elementConfig}");
        }
    }
}
