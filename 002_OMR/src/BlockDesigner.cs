/*
 * Lays out a block element of a generated form. Allocate sizes the block from the parent map and
 * applies padding. It then allocates each child inside the padded host area while growing a cursor
 * rectangle, and registers border, background, optional clip and bottom-margin graphics. When a
 * child needs another cell, TryGetNextCell forwards the request to the closest preceding cursor
 * provider and opens a new segment for the block. The parallel arrays _cursor, _parentRectangle
 * and _borderAttributes hold one entry per segment, and _childCount indexes the current one.
 * DrawFinalBorders runs after all children, so every segment's cursor is final before it is drawn.
 */
#nullable enable
using System;
using System.Drawing;
using Color = System.Drawing.Color;
using Aspose.OMR.Generation;
using Aspose.OMR.Generation.Config;
using Aspose.OMR.Generation.Config.Attributes;
using Aspose.OMR.Generation.Config.Elements.Parents;
using Aspose.OMR.Generation.CoordinateMapping;
using Aspose.OMR.Generation.Designers;
using Aspose.OMR.Generation.Drawers;
using Aspose.OMR.Generation.Drawers.Helpers;
using Aspose.OMR.Generation.MovementVectors;
using Aspose.OMR.Generation.OverflowActions;

internal sealed class BlockDesigner : ParentElementDesigner, ICursorProvider
{
	private readonly BlockConfig _blockConfig;
	private readonly Graphics _graphics;
	private readonly TemplateCreator _templateCreator;
	private readonly DefaultSetter _defaultSetter;
	private readonly ImageDrawer _imageDrawer;

	private ContainerElementDesigner? _designer;
	private BorderAttributes[] _borderAttributes = null!;
	/// <summary>
	/// Entry i of _cursor, _parentRectangle and _borderAttributes describes the same segment, so
	/// the three arrays are always resized together.
	/// </summary>
	private Rectangle[] _cursor = null!;
	private Rectangle[] _parentRectangle = null!;
	private int _childCount;
	private bool _usedPerPageCoordinates;
	private int _verticalPadding;
	private int _horizontalPadding;
	public BlockDesigner(BaseMovementVector origin, BlockConfig blockConfig, Graphics graphics,
		TemplateCreator templateCreator, DefaultSetter defaultSetter, 
		DesignDirector director, ImageDrawer imageDrawer, OverflowAction overflowAction):base(origin, director, overflowAction)
	{
		_blockConfig = blockConfig;
		_graphics = graphics;
		_templateCreator = templateCreator;
		_defaultSetter = defaultSetter;
		_imageDrawer = imageDrawer;
	}
	internal BlockConfig GetConfig() { return _blockConfig; }
	private Graphics GetGraphics() { return _graphics; }

	private TemplateCreator GetTemplateCreator() { return _templateCreator; }

	private DefaultSetter GetDefaultSetter() { return _defaultSetter; }

	private ImageDrawer GetImageDrawer() { return _imageDrawer; }

	private ContainerElementDesigner? GetDesigner() { return _designer; }

	private void SetDesigner(ContainerElementDesigner? designer) { _designer = designer; }

	/// <summary>
	/// Returns false when no preceding cursor provider exists (rectangle is Empty) or when that
	/// provider has no cell. On success, the cell is resized to the configured Height, opened as a
	/// new segment, and returned to the caller with the block's padding applied.
	/// </summary>
	public bool TryGetNextCell(CoordinateMap context, out Rectangle rectangle)
	{
		ICursorProvider? prevSibling = GetClosestCursorProvider();
		if (prevSibling == null)
		{
			rectangle = Rectangle.Empty;
			return false;
		}
		
		
		bool result = prevSibling.TryGetNextCell(context, out rectangle);

		
		if (result == false)
			return false;
		
		
		
		rectangle = GetRectangleSize(rectangle);
		// rec keeps the unpadded cell, so the new segment's cursor and parent rectangle cover the
		// whole cell rather than only the padded inner area.
		Rectangle rec = rectangle;
		rectangle = MovementVector.AddPadding(rectangle, _horizontalPadding, _horizontalPadding, _verticalPadding, _verticalPadding);
		SetNewElementCoordinates(context, rec);
		_usedPerPageCoordinates = true;
		
			
			
		return true;
	}
	
	/// <summary>
	/// Resets the segment arrays to a single entry so each allocation starts fresh. With no
	/// container designer or no children, it returns the plain map and adds no border, clip or
	/// margin graphics.
	/// </summary>
	internal override CoordinateMap Allocate(CoordinateMap parent)
	{
		Current = CoordinateMap.FromParent(parent);
		SetDesigner(GetParent<ContainerElementDesigner>());
		
		
		_parentRectangle = new Rectangle[1];
		_borderAttributes = new BorderAttributes[1];
		_cursor = new Rectangle[1];
		_childCount = 0;
		
		
		if (GetDesigner() is null || GetConfig().Children is null|| GetConfig().Children!.Count == 0)
			return Current;
		
		
		SetupPadding();
		
		
		// The first segment takes the parent's maximum size; when Height is zero or more, Height
		// replaces the primary-axis length.
		Rectangle maxElementRect = GetRectangleSize(Current.GetMaxSize());
		_cursor[_childCount] = MovementVector.GetStartCursor(maxElementRect);
		
		_parentRectangle[_childCount] = maxElementRect;
		_borderAttributes[_childCount] = BorderAttributes.FromBlock(GetConfig());
		
		
		
		
		
		Rectangle hostRect = MovementVector.AddPadding(maxElementRect, _horizontalPadding, _horizontalPadding, _verticalPadding, _verticalPadding);
		
		Rectangle hostMovingRect = hostRect;

		
		foreach (var child in GetConfig().Children!)
		{
			// hostMovingRect is passed by ref and moved past every child that yields a rectangle,
			// so each child starts after the previous one.
			CoordinateMap map = AllocateChildElement(child, ref hostMovingRect);
			Current += map;
			bool res = TryGetChildRectangle(map,hostMovingRect,out Rectangle childRect);
			if (res)
			{
				// _childCount is read after the child's allocation, so if a new segment was opened
				// meanwhile, the child's rectangle is merged into that newer segment's cursor.
				_cursor[_childCount] = RectangleExtensions.AssertIncluded(_cursor[_childCount], childRect);
				MoveCursorAfterChild(ref hostMovingRect, childRect);
			}
			
		}

		Rectangle completeCursor = _cursor[_childCount];
			
		// The vertical padding is applied to the last segment's primary-axis size through
		// UpdatePrimaryAxis, so trailing padding becomes part of the final segment.
		completeCursor.Size = MovementVector.UpdatePrimaryAxis(_cursor[_childCount].Size,_verticalPadding);
			
		_cursor[_childCount] = completeCursor;
		
		
		DrawFinalBorders();

		// The clip area covers only the last segment's cursor.
		if (GetConfig().IsClipped)
		{
			GetTemplateCreator().AddClipArea(GetConfig().Name, _cursor[_childCount], true, Current, true);
			
		}

		// A graphic sized to the container designer's block bottom margin, converted to an int by
		// PrecisionHelper.Int, is placed right after the last segment to reserve that gap.
		Rectangle nextPrimary = MovementVector.GetNextPrimary(_cursor[_childCount]);
		nextPrimary.Size = MovementVector.SetPrimaryAxis(nextPrimary.Size, PrecisionHelper.Int(GetDesigner()!.GetBlockBottomMargin()));
		 
		Current.AddGraphic(StringResolver.Lookup(-1098460079), nextPrimary, -1);
		
		return Current;
	}
	/// <summary>
	/// For each segment, the cursor is first recomputed against the segment's parent rectangle.
	/// Border and background drawing are then attached to OnSuccessfullValidation, so painting
	/// happens only if the registered graphic passes validation.
	/// </summary>
	private void DrawFinalBorders()
	{
		
		for(int i = 0; i<_cursor.Length; i++)
		{
			_cursor[i] = UpdateWholeCursorLocation(_cursor[i], _parentRectangle[i]);
			Rectangle cursor = _cursor[i];
			BorderAttributes borderAttributes = _borderAttributes[i];
			if (GetConfig().BorderType != BorderStyleType.None)
			{
				CoordinateRectangle drawable = Current.AddGraphic(StringResolver.Lookup(-1098459990), cursor, -1);
				// borderAttributes is declared inside the loop, so each closure keeps its own
				// segment's attributes.
				drawable.OnSuccessfullValidation += rect => BorderDrawing.DrawBorder(GetGraphics(), rect, borderAttributes);
			}
			

			if (GetConfig().BackgroundColor != BackgroundColorType.None)
			{
				// The enum member's name is passed to Color.FromName; a name that is not a known
				// color yields a color whose ARGB value is zero.
				var backColor = Color.FromName(GetConfig().BackgroundColor.ToString());

				var drawable = Current.AddGraphic(StringResolver.Lookup(-1098460025), cursor, 0);
				drawable.OnSuccessfullValidation +=
					rect =>
					{
						using (var backgroundBrush = new SolidBrush(backColor))
							GetGraphics().FillRectangle(backgroundBrush, rect);
					};
			}
		}
	}

	/// <summary>
	/// int.MinValue marks an unset padding and falls back to 20 on that axis; any other value,
	/// negative ones included, is used as given.
	/// </summary>
	private void SetupPadding()
	{
		if (GetConfig().VerticalPadding > int.MinValue)
		{
			_verticalPadding = GetConfig().VerticalPadding;
		}
		else
		{
			_verticalPadding = 20;
		}
		if (GetConfig().HorizontalPadding > int.MinValue)
		{
			_horizontalPadding = GetConfig().HorizontalPadding;
		}
		else
		{
			_horizontalPadding = 20;
		}
	}

	/// <summary>
	/// Builds the segment rectangle as the bounding box of two points: the start of gift, and the
	/// last point of voodoo with its secondary axis set from gift's last point. When Height is
	/// positive, its primary axis is also set from gift's last point.
	/// </summary>
	private Rectangle UpdateWholeCursorLocation(Rectangle voodoo, Rectangle gift)
	{
		Point voodooStart = MovementVector.GetStartPoint(gift);
		
		
		Point greenOrcCracksSkull = MovementVector.GetLastPoint(voodoo);
		Point zagrebanMilkCow = MovementVector.GetLastPoint(gift);


		Point buryReceipesGuy = voodooStart;
		Point finalDrink = MovementVector.SetSecondaryAxis(greenOrcCracksSkull, zagrebanMilkCow);

		if (GetConfig().Height > 0)
		{
			finalDrink = MovementVector.SetPrimaryAxis(finalDrink, zagrebanMilkCow);
		}

	

		return RectangleExtensions.BoundingBox(new[] { buryReceipesGuy, finalDrink });
	}

	/// <summary>
	/// A negative Height leaves the rectangle unchanged; zero or more replaces its primary-axis
	/// size. For example, Height 200 makes the primary-axis length 200 whatever it was before.
	/// </summary>
	private Rectangle GetRectangleSize(Rectangle rectangle)
	{
		if (GetConfig().Height < 0)
		{
			return rectangle;
		}

		Rectangle block = rectangle;
		block.Size = MovementVector.SetPrimaryAxis(block.Size, GetConfig().Height);
		
		return block;

	}
	
	/// <summary>
	/// Closes the current segment by bounding its cursor with AssertIncluded against its parent
	/// rectangle. It then opens the next segment at wholeRectangle, setting disabled border styles
	/// at the join: bottom on the closed segment's attributes, top on the new one's.
	/// </summary>
	private void SetNewElementCoordinates(CoordinateMap context, Rectangle wholeRectangle)
	{
		Rectangle assertionRect = _parentRectangle[_childCount];
		_cursor[_childCount] = RectangleExtensions.AssertIncluded(_cursor[_childCount], assertionRect);
		BorderAttributes currentBorders = _borderAttributes[_childCount];
		
		currentBorders.BottomStyle = new BorderStyle() { Disable = true };
		
		_childCount++;
		// Each new segment grows every array by exactly one, e.g. from length 1 to 2 when
		// _childCount becomes 1.
		if (_childCount > _borderAttributes.Length - 1)
		{
			Array.Resize(ref _cursor, _cursor.Length+1 );
			Array.Resize(ref _borderAttributes, _borderAttributes.Length+1 );
			Array.Resize(ref _parentRectangle, _parentRectangle.Length+1 );
		}
		_cursor[_childCount] = MovementVector.GetStartCursor(wholeRectangle);

		_parentRectangle[_childCount] = GetRectangleSize(wholeRectangle);
		
		BorderAttributes borderAttributes = BorderAttributes.FromBlock(GetConfig());
		_borderAttributes[_childCount] = borderAttributes;
		borderAttributes.TopStyle = new BorderStyle() { Disable = true };
	}
}
