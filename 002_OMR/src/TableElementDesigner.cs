/*
 * Lays out a table element from top to bottom in a child coordinate map. Allocate finds the first
 * title and the first header among the config's children, then takes each content or question
 * child in order. It passes each part to one SectionLayouter through a shared cursor, marks the
 * resulting map valid and moves the cursor past it before the next part. Title and header always
 * come before content, wherever they sit among the children.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Aspose.OMR.Generation;
using Aspose.OMR.Generation.Config;
using Aspose.OMR.Generation.Config.Elements;
using Aspose.OMR.Generation.Config.Elements.Table;
using Aspose.OMR.Generation.CoordinateMapping;
using Aspose.OMR.Generation.Designers;
using Aspose.OMR.Generation.MovementVectors;

internal sealed class TableElementDesigner : BaseElementDesigner
{
    private readonly TableConfig _elementConfig;
    private readonly Graphics _graphics;
    private readonly TemplateCreator _template;
    private readonly DefaultSetter _resources;
    private GlobalPageSettings _pageSettings;
    private readonly DesignDirector _elementDesigner;

    public TableElementDesigner(BaseMovementVector movementVector, TableConfig elementConfig, Graphics graphics, TemplateCreator template, DefaultSetter resources, DesignDirector designer, GlobalPageSettings pageSettings) : base(movementVector)
    {
        _elementDesigner = designer;
        _elementConfig = elementConfig;
        _graphics = graphics;
        _template = template;
        _resources = resources;
        _pageSettings = pageSettings;
    }

    private TableConfig ElementConfig()
    {
        return _elementConfig;
    }

    private Graphics Graphics()
    {
        return _graphics;
    }

    private TemplateCreator Template()
    {
        return _template;
    }

    private DefaultSetter Resources()
    {
        return _resources;
    }

    private DesignDirector ElementDesigner()
    {
        return _elementDesigner;
    }

    internal override CoordinateMap Allocate(CoordinateMap root)
    {
        // Allocate returns this child map of root, not root itself.
        Current = CoordinateMap.FromParent(root);
        Rectangle start = MovementVector.GetStartCursor(Current.GetMaxSize());
        SectionLayouter tableDrawer = new SectionLayouter(Graphics(), Resources().TextFont, Template(), MovementVector, _pageSettings, null, null);
        Rectangle cursor = start;
        TableTitleConfig title = ElementConfig().Children.FirstOrDefault(add => add is TableTitleConfig) as TableTitleConfig;
        if (title != null)
        {
            Font titleFont = TextStyle.FromTableTitleConfig(title).CreateFont();
            // The cursor is passed by ref, so its size after this call reflects the title and sets
            // the offset below. The title gets 1 as its final count, while the header and content
            // use AnswersCount.
            CoordinateMap titleInfo = tableDrawer.LayoutSections(ref cursor, new List<BaseConfig> { title }, titleFont, Resources().TextBrush, 1);
            titleInfo.MarkAsValid();
            // Moves the cursor by its own primary extent so the next part starts after the title.
            cursor = MovementVector.Offset(cursor, 0, MovementVector.GetPrimaryValue(cursor.Size));
        }

        TableHeaderConfig header = ElementConfig().Children.FirstOrDefault(add => add is TableHeaderConfig) as TableHeaderConfig;
        if (header != null)
        {
            CoordinateMap headerInfo = tableDrawer.LayoutSections(ref cursor, header.Children, Resources().TextFont, Resources().TextBrush, ElementConfig().AnswersCount);
            headerInfo.MarkAsValid();
            // This step uses Rectangle.Offset by the cursor's height directly instead of the
            // movement vector's primary value.
            cursor.Offset(0, cursor.Height);
        }

        // Where keeps the config's order and is evaluated lazily as the loop runs.
        var contentItems = ElementConfig().Children.Where(add => add is ContentConfig || add is QuestionConfig);

        foreach (BaseConfig content in contentItems)
        {
            // Each item gets its own layout call and map, so each item is marked valid separately.
            CoordinateMap contentInfo = tableDrawer.LayoutSections(ref cursor, new List<BaseConfig> { content }, Resources().TextFont, Resources().TextBrush, ElementConfig().AnswersCount);
            contentInfo.MarkAsValid();
            cursor = MovementVector.Offset(cursor, 0, MovementVector.GetPrimaryValue(cursor.Size));
        }

        return Current;
    }
}
