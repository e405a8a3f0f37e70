/*
 * Holds optional formatting parts: shadow, run, brush, pen, font, table, image, shape, extension
 * items and a paragraph choice. Each part has a getter and a setter, and the setters are Assign
 * overloads chosen by argument type. Clone gives each non-null part its own copy. BuildDefaults
 * packs the current pen and brush into a new AttributeValue.
 */
using System.Runtime.CompilerServices;

internal sealed class FormatSettings5 : IStyleSet, IPartialStyleSet
{
	private LookupTable2<Extension> items;

	private ShapeTransform2 shadowFormat;

	private DocumentModel run;

	private FillStyle3 brush;

	private LineFormat pen;

	private ServiceContainer font;

	private ContainerNode table;

	private LayoutOptions3 image;

	private DocumentSettingsSet shape;

	/// <summary>
	/// A fresh instance reports Unspecified until Assign sets another value.
	/// </summary>
	private ChoiceSetThirteen paragraph = ChoiceSetThirteen.Unspecified;

	[SpecialName]
	public ShapeTransform2 ShadowFormat()
	{
		return shadowFormat;
	}

	[SpecialName]
	public void ShadowFormat(ShapeTransform2 d)
	{
		shadowFormat = d;
	}

	[SpecialName]
	public ChoiceSetThirteen Paragraph()
	{
		return paragraph;
	}

	/// <summary>
	/// Assign overloads are chosen by parameter type, so a bare null argument is ambiguous among
	/// the reference-type overloads and needs a cast.
	/// </summary>
	[SpecialName]
	public void Assign(ChoiceSetThirteen d)
	{
		paragraph = d;
	}

	[SpecialName]
	public DocumentModel Run()
	{
		return run;
	}

	[SpecialName]
	public void Assign(DocumentModel d)
	{
		run = d;
	}

	[SpecialName]
	public FillStyle3 Brush()
	{
		return brush;
	}

	[SpecialName]
	public void Assign(FillStyle3 d)
	{
		brush = d;
	}

	[SpecialName]
	public LineFormat Pen()
	{
		return pen;
	}

	[SpecialName]
	public void Assign(LineFormat d)
	{
		pen = d;
	}

	[SpecialName]
	public ServiceContainer Font()
	{
		return font;
	}

	[SpecialName]
	public void Assign(ServiceContainer d)
	{
		font = d;
	}

	[SpecialName]
	public ContainerNode Table()
	{
		return table;
	}

	[SpecialName]
	public void Assign(ContainerNode d)
	{
		table = d;
	}

	[SpecialName]
	public LayoutOptions3 Image()
	{
		return image;
	}

	[SpecialName]
	public void Assign(LayoutOptions3 d)
	{
		image = d;
	}

	[SpecialName]
	public DocumentSettingsSet Shape()
	{
		return shape;
	}

	[SpecialName]
	public void Assign(DocumentSettingsSet d)
	{
		shape = d;
	}

	[SpecialName]
	public LookupTable2<Extension> Items()
	{
		return items;
	}

	[SpecialName]
	public void Assign(LookupTable2<Extension> d)
	{
		items = d;
	}

	public FormatSettings5()
	{
	}

	internal FormatSettings5 Clone()
	{
		// MemberwiseClone copies the paragraph value and every reference. The steps below then
		// swap each non-null part for its own copy so that part is not shared; null parts stay
		// null.
		FormatSettings5 copy = (FormatSettings5)MemberwiseClone();
		if (shadowFormat != null)
		{
			copy.shadowFormat = shadowFormat.Clone();
		}
		if (run != null)
		{
			copy.run = run.Clone();
		}
		if (brush != null)
		{
			copy.brush = brush.Copy();
		}
		if (pen != null)
		{
			copy.pen = pen.Clone();
		}
		if (font != null)
		{
			copy.font = font.Clone();
		}
		if (table != null)
		{
			copy.table = table.Clone();
		}
		if (image != null)
		{
			copy.image = image.Copy();
		}
		if (shape != null)
		{
			copy.shape = shape.Clone();
		}
		if (items != null)
		{
			// The extension table is copied through PropertyHolderBase.CopyProperties rather than
			// through a method on the table.
			copy.items = PropertyHolderBase.CopyProperties(items);
		}
		return copy;
	}

	internal AttributeValue BuildDefaults()
	{
		AttributeValue value = new AttributeValue();
		// Reads pen and brush at call time, so an unassigned part is passed as null.
		value.Add(Pen());
		value.Add(Brush());
		return value;
	}
}
