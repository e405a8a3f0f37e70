/*
 * Base for slide elements built from document nodes: the constructor accepts only a
 * SlidePresentationBuilder parent and precomputes a style context from the element's class names
 * and inline style. The element's context decides whether its shapes belong to the master, the
 * layout or the slide, and GetBaseSlide follows the current slide's layout chain accordingly.
 * InheritFromLayout checks the shape collection, applies any own background fill, then wraps and
 * processes each child element in order.
 */
using System;

internal abstract class SlideElementBase : FillFormatContainer
{
	protected SlideElementBase(FillFormatContainer parentElement, DocumentNode2 node)
		: base(parentElement, node)
	{
		// Any other parent type throws ArgumentException, so the style context is built only for
		// accepted parents.
		if (parentElement is SlidePresentationBuilder)
		{
			cachedContent = BuildStyleContext(this);
			return;
		}
		throw new ArgumentException("Hierarchical error: parent element should be a PresentationProcessor", "parentElement");
	}

	[System.Runtime.CompilerServices.SpecialName]
	public ConversionContext2 SourceKind()
	{
		return GetShapeSource(GetElement());
	}

	internal Aspose.Slides.IBaseSlide GetBaseSlide()
	{
		switch (SourceKind())
		{
		case ConversionContext2.Master:
			return GetCurrentSlide().LayoutSlide.MasterSlide;
		case ConversionContext2.Layout:
			return GetCurrentSlide().LayoutSlide;
		default:
			return GetCurrentSlide();
		}
	}

	internal Aspose.Slides.IShapeCollection GetShapeCollection()
	{
		return GetBaseSlide().Shapes;
	}

	private Aspose.Slides.ISlide GetCurrentSlide()
	{
		// Yields null when the parent is not a SlidePresentationBuilder.
		return (GetParent() as SlidePresentationBuilder)?.GetCurrentSlide();
	}

	internal static ConversionContext2 GetShapeSource(ElementNode4 element)
	{
		// Master is tested before layout, so an element matching both is treated as a master
		// shape; matching neither means the slide itself.
		if (element.GetContext().bebf().uqw("masterShapes"))
		{
			return ConversionContext2.Master;
		}
		if (element.GetContext().bebf().uqw("layoutShapes"))
		{
			return ConversionContext2.Layout;
		}
		return ConversionContext2.Slide;
	}

	private static ExportContext2 BuildStyleContext(FillFormatContainer element)
	{
		ExportContext2 context = new ExportContext2();
		// A container without an element gets an empty context.
		if (element.GetElement() == null)
		{
			return context;
		}
		StyleSheet styleSheet = element.GetSlide();
		CssClassList3 enumerable = element.GetElement().GetContext().bebf().uqx();
		if (enumerable != null)
		{
			// Class names are looked up in list order and names missing from the stylesheet are
			// skipped; the inline style is added after all of them.
			foreach (string item in enumerable)
			{
				ClassName className = new ClassName(item);
				if (styleSheet != null)
				{
					StyleEntry styleEntry = styleSheet[className.ToString(), false];
					if (styleEntry != null)
					{
						context.AddItem(styleEntry.xco());
					}
				}
			}
		}
		InlineStyle inlineStyle = (InlineStyle)element.GetElement().GetContext().bebh("style");
		if (inlineStyle != null)
		{
			context.AddItem(inlineStyle.Declarations());
		}
		return context;
	}

	private static void ApplyBackground(Aspose.Slides.IBackground background, FillFormatContainer element)
	{
		Aspose.Slides.FillType fillType = element.GetFillType();
		// Only a real fill switches the slide to its own background; NoFill and NotDefined leave
		// the background untouched.
		if (fillType != Aspose.Slides.FillType.NoFill && fillType != Aspose.Slides.FillType.NotDefined)
		{
			background.Type = Aspose.Slides.BackgroundType.OwnBackground;
			FillApplier.ApplyFill(background.FillFormat, element);
		}
	}

	protected void ValidateShapes()
	{
		if (Validator.IsNull(GetShapeCollection()))
		{
			throw new ArgumentNullException("Shapes", string.Format("Internal error - Target {0} have the NULL {1} collection", "Presentation", "Shape"));
		}
	}

	internal Aspose.Slides.IShape FindPlaceholder(Aspose.Slides.PlaceholderType placeholderType)
	{
		// Searches only the current slide's layout and returns the first placeholder of the
		// requested type, or null.
		Aspose.Slides.IShape[] array = GetCurrentSlide().LayoutSlide.Shapes.ToArray();
		foreach (Aspose.Slides.IShape shape in array)
		{
			if (shape.Placeholder != null && shape.Placeholder.Type == placeholderType)
			{
				return shape;
			}
		}
		return null;
	}

	public void InheritFromLayout()
	{
		ValidateShapes();
		ApplyBackground(GetBaseSlide().Background, this);
		ElementNode4 child;
		// Children are visited in document order; the loop stops at the first result that is not
		// an ElementNode4, because the as cast then yields null.
		for (child = GetElement().FirstChildElement() as ElementNode4; child != null; child = child.FindNextOfType() as ElementNode4)
		{
			ShapeWrapperBase.CreateShapeWrapper(this, child).__n42da61d6c65f9d94150ba4f7(null, null);
		}
	}
}
