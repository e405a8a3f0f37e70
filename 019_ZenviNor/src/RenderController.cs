/*
 * Renders a node tree onto a canvas by visiting each node and forwarding it to a handler registry
 * chosen from the color profile's layer mode. The constructor validates its inputs and builds the
 * registry, passing it this controller's transform stack, so transforms pushed during Render reach
 * the handler. Render sizes the canvas to the loader's image size, pushes a DPI scale for
 * tolerance entities, visits the tree, then clears the registry. Each Add and Remove override
 * updates the base visitor before forwarding, while the three setters forward only.
 */
using System;

/// <summary>
/// Walks drawing nodes and forwards them to a layer handler that draws onto the canvas.
/// </summary>
internal sealed partial class RenderController : VisualNode
{
	/// <summary>
	/// The options which provide settings to create the image.
	/// </summary>
	private readonly PsdImageOptions imageOptions;
	private readonly NodeSerializer3 transformStack;
	private readonly IHandlerRegistry handlers;

	/// <summary>
	/// Creates a controller that renders onto the given canvas.
	/// </summary>
	/// <param name="graphics">Abstract graphics container.</param>
	/// <param name="options">Image Options.</param>
	public RenderController(PsdImage2 graphics, PsdImageOptions options)
	{
		if (graphics == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923663784));
		}

		if (options == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923663827));
		}

		// Rejects modes outside the LayerMode enum before CreateHandler switches on them.
		if (!Enum.IsDefined(typeof(LayerMode), options.GetColorProfile().GetMode()))
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923663822));
		}

		canvas = graphics; // Abstract graphics interface
		imageOptions = options;
		transformStack = new NodeSerializer3();
		var fileGenerator = CreateEntityList();
		handlers = CreateHandler(fileGenerator, canvas, options.GetColorProfile());
	}

	public PsdImage2 GetCanvas()
	{
		return canvas;
	}

	public void Render(NodeBase5 entity)
	{
		if (entity == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923663854));
		}

		// Resizes only when the sizes differ; the float size is truncated to whole pixels.
		if ((ZenviNor.SizeF)canvas.GetSize() != imageOptions.GetLoader().GetImageSize())
		{
			canvas.Resize(
				(int)imageOptions.GetLoader().GetImageSize().Width,
				(int)imageOptions.GetLoader().GetImageSize().Height
			);
		}

		var toleranceEntity = entity as ToleranceValue;
		if (toleranceEntity != null)
		{
			// Scales by the canvas DPI over the entity's values; for example a DPI of 96 over a
			// scale of 72 gives about 1.333 on X.
			float scaleX = canvas.GetDpiX() / toleranceEntity.GetScale();
			float scaleY = canvas.GetDpiY() / toleranceEntity.GetOffset();
			Transform2 transform = new Transform2();
			transform.SetScale(scaleX, scaleY);
			transformStack.Push(transform);
		}

		entity.Visit(this);

		// Clear runs once per Render call, after the whole tree is visited.
		handlers.Clear();
	}

	public override void Add5(ToleranceValue entity)
	{
		base.Add5(entity);
		handlers.Add5(entity);
	}

	public override void Remove5(ToleranceValue entity)
	{
		base.Remove5(entity);
		handlers.Remove5(entity);
	}

	public override void Add4(VisitableNode2 entity)
	{
		base.Add4(entity);
		handlers.Add4(entity);
	}

	public override void Remove4(VisitableNode2 entity)
	{
		base.Remove4(entity);
		handlers.Remove4(entity);
	}

	public override void Add2(ShapeGroup entity)
	{
		base.Add2(entity);
		handlers.Add2(entity);
	}

	public override void Remove2(ShapeGroup entity)
	{
		base.Remove2(entity);
		handlers.Remove2(entity);
	}

	public override void Add3(PathGeometry3 entity)
	{
		base.Add3(entity);
		handlers.Add3(entity);
	}

	public override void Remove3(PathGeometry3 entity)
	{
		base.Remove3(entity);
		handlers.Remove3(entity);
	}

	public override void VisitText(TextShape entity)
	{
		base.VisitText(entity);
		handlers.VisitText(entity);
	}

	/// <summary>
	/// Unlike the Add and Remove overrides, these three setters skip the base visitor and go
	/// straight to the registry.
	/// </summary>
	public override void SetTarget(PointSequence3 entity)
	{
		handlers.SetTarget(entity);
	}

	public override void SetSource(BezierSegment entity)
	{
		handlers.SetSource(entity);
	}

	public override void SetParent(BitmapTexture entity)
	{
		handlers.SetParent(entity);
	}

	private IHandlerRegistry CreateHandler(IEntityList3 fileGenerator, PsdImage2 strategy, ModeHolder2 mode)
	{
		switch (mode.GetMode())
		{
			// Both handler kinds receive the same transform stack this controller pushes to.
			case LayerMode.SingleDocument: return new GroupingVisitor(strategy, fileGenerator, transformStack);
			case LayerMode.SeparateLayers: return new ImageLoader(strategy, fileGenerator, transformStack);
			default: throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923663385), mode, null);
		}
	}

	private IEntityList3 CreateEntityList()
	{
		return new ColorFillCommand();
	}
}
