/*
 * Places a block of child elements at a position and size that config can fix, then lays the
 * children out one after another inside it. Allocate starts from the parent's coordinate map and
 * the movement vector's start cursor. It overrides X, Y, width and height with any positive config
 * values, and switches overflow handling to clipping when a height is fixed. Each child is then
 * allocated against a shared running cursor and its map merged into Current. Its resolved
 * rectangle is stored by child index before the cursor moves past it.
 */
using System.Drawing;
using Aspose.OMR.Generation;
using Aspose.OMR.Generation.Config;
using Aspose.OMR.Generation.Config.Elements.Parents;
using Aspose.OMR.Generation.CoordinateMapping;
using Aspose.OMR.Generation.Designers;
using Aspose.OMR.Generation.MovementVectors;
using Aspose.OMR.Generation.OverflowActions;

sealed class PositionedBlockDesigner : ParentElementDesigner
{
    readonly PositionedBlockConfig _positionedBlockConfig;
    readonly Graphics _graphics;
    readonly TemplateCreator _templateCreator;
    readonly DefaultSetter _defaultSetter;
    readonly DesignDirector _designDirector;
    readonly PageRendererBase? _pageRenderer;
    readonly Rectangle _parentCursor;
    readonly GlobalPageSettings _globalPageSettings;

    /// <summary>
    /// Resolved rectangle of each config child, at the same index as the child. It is rebuilt on
    /// every Allocate, and a slot stays at the default empty rectangle when its child's rectangle
    /// can't be resolved.
    /// </summary>
    Rectangle[] _allowSizes = null!;

    public PositionedBlockDesigner(
        BaseMovementVector movementVector,
        PositionedBlockConfig config,
        Graphics graphics,
        TemplateCreator templateCreator,
        DefaultSetter defaultSetter,
        GlobalPageSettings gs,
        DesignDirector designDirector,
        Rectangle parentCursor,
        OverflowAction overflowAction) : base(movementVector, designDirector, overflowAction)
    {
        this._positionedBlockConfig = config;
        this._graphics = graphics;
        this._parentCursor = parentCursor;
        this._templateCreator = templateCreator;
        this._defaultSetter = defaultSetter;
        this._designDirector = designDirector;
        this._globalPageSettings = gs;
    }

    PositionedBlockConfig BlockConfig => _positionedBlockConfig;

    Graphics Graphics => _graphics;

    TemplateCreator Creator => _templateCreator;

    DefaultSetter Defaults => _defaultSetter;

    DesignDirector Director => _designDirector;

    PageRendererBase? PageRenderer => _pageRenderer;

    Rectangle ParentCursor => _parentCursor;

    GlobalPageSettings PageSettings => _globalPageSettings;

    internal override CoordinateMap Allocate(CoordinateMap parent)
    {
        Current = CoordinateMap.FromParent(parent);
        Rectangle cursor = MovementVector.GetStartCursor(Current.GetMaxSize());

        // Populate the starting x value for the positioned block from config
        if (BlockConfig.XPosition > 0)
        {
            // Only positive values override, so a configured 0 keeps the start cursor's X rather
            // than pinning the block at 0; the same holds for Y, width and height below.
            cursor.X = BlockConfig.XPosition;
        }

        // Populate the starting y value for the positioned block from config
        if (BlockConfig.YPosition > 0)
        {
            cursor.Y = BlockConfig.YPosition;
        }

        // Populate the width for the positioned block from config
        if (BlockConfig.Width > 0)
        {
            cursor.Width = BlockConfig.Width;
        }

        // Populate the height and overflow action for the positioned block from config
        if (BlockConfig.Height > 0)
        {
            cursor.Height = BlockConfig.Height;
            Clip clip = new Clip();
            // Clipping replaces the overflow action given to the constructor, and only when the
            // height is fixed.
            clip.Initialize(this.MovementVector, this.Director, this.PageSettings, this.Graphics, this);
            this.OverflowAction = clip;
        }

        this._allowSizes = new Rectangle[BlockConfig.Children.Count];

        // Children advance this copy, leaving cursor as the block's own configured frame.
        Rectangle cursor1 = cursor;
        Size width = Size.Empty;
        for (int i = 0; i < BlockConfig.Children.Count; i++)
        {
            var child = BlockConfig.Children[i];

            CoordinateMap map = AllocateChildElement(child, ref cursor1);
            Current += map;

            // When no rectangle is found, the cursor is not moved, so the next child is placed
            // where this one started.
            bool flag = this.TryGetChildRectangle(map, cursor1, out Rectangle value);
            if (flag)
            {
                width = MovementVector.MaxSecondaryAxis(width, cursor1.Size);
                this._allowSizes[i] = value;
                MoveCursorAfterChild(ref cursor1, value);
            }
        }

        return Current;
    }
}
