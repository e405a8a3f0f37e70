/*
 * Holds the styles, model, fill, line, service, container, layout, settings and extension values
 * for one document, each read by a getter and replaced by an Assign overload. When unset, layout
 * options, settings and the container fall back to a LayoutContextFactory. That factory is built
 * on first need from the current service container and the document's layout source. Only the
 * container fallback is stored back in its field. Layout options and settings are fetched from the
 * factory on every call while their fields stay null.
 */
using System.Runtime.CompilerServices;
using ZenbeMex;
using ZenbeMex.XAttr;

internal sealed class DocumentContext10 : IStyleSet, IPartialStyleSet
{
	private ShapeTransform2 styles;

	private DocumentModel documentModel;

	private FillStyle3 fillStyle;

	private LineFormat lineFormat;

	private ServiceContainer services;

	private ContainerNode container;

	private LayoutOptions3 layoutOptions;

	private DocumentSettingsSet settings;

	[LinkAttribute]
	private readonly DocumentBase document;

	private LayoutContextFactory contextFactory;

	private LookupTable2<Extension> items;

	private ChoiceSetThirteen choice = ChoiceSetThirteen.Unspecified;

	[SpecialName]
	public ShapeTransform2 GetStyles()
	{
		return styles;
	}

	[SpecialName]
	public void SetStyles(ShapeTransform2 value)
	{
		styles = value;
	}

	[SpecialName]
	public DocumentModel Run()
	{
		return documentModel;
	}

	[SpecialName]
	public void Assign(DocumentModel value)
	{
		documentModel = value;
	}

	[SpecialName]
	public FillStyle3 Brush()
	{
		return fillStyle;
	}

	[SpecialName]
	public void Assign(FillStyle3 value)
	{
		fillStyle = value;
	}

	[SpecialName]
	public LineFormat Pen()
	{
		return lineFormat;
	}

	[SpecialName]
	public void Assign(LineFormat value)
	{
		lineFormat = value;
	}

	[SpecialName]
	public ServiceContainer Font()
	{
		return services;
	}

	[SpecialName]
	public void Assign(ServiceContainer value)
	{
		services = value;
	}

	[SpecialName]
	public ChoiceSetThirteen Paragraph()
	{
		return choice;
	}

	[SpecialName]
	public void Assign(ChoiceSetThirteen value)
	{
		choice = value;
	}

	[SpecialName]
	public LayoutOptions3 Image()
	{
		if (layoutOptions == null)
		{
			return GetContextFactory().GetLayoutOptions();
		}
		return layoutOptions;
	}

	[SpecialName]
	public void Assign(LayoutOptions3 value)
	{
		layoutOptions = value;
	}

	[SpecialName]
	public DocumentSettingsSet Shape()
	{
		if (settings == null)
		{
			return GetContextFactory().GetSettings();
		}
		return settings;
	}

	[SpecialName]
	public void Assign(DocumentSettingsSet value)
	{
		settings = value;
	}

	[SpecialName]
	public LookupTable2<Extension> Items()
	{
		return items;
	}

	[SpecialName]
	public void Assign(LookupTable2<Extension> value)
	{
		items = value;
	}

	[SpecialName]
	public ContainerNode Table()
	{
		// After a non-null container comes from the factory it is kept, so later factory results
		// are not seen. A null result leaves the field null, and the factory is asked again next
		// time.
		if (container == null && GetContextFactory().GetContainer() != null)
		{
			container = GetContextFactory().GetContainer();
		}
		return container;
	}

	[SpecialName]
	public void Assign(ContainerNode value)
	{
		container = value;
	}

	/// <summary>
	/// The factory captures Font() when it is created, so a ServiceContainer assigned afterwards
	/// never reaches it. Assign services before the first call to Image, Shape or Table.
	/// </summary>
	private LayoutContextFactory GetContextFactory()
	{
		if (contextFactory == null)
		{
			contextFactory = new LayoutContextFactory(Font(), document.GetLayoutSource());
		}
		return contextFactory;
	}

	internal DocumentContext10(DocumentBase document)
	{
		this.document = document;
	}
}
