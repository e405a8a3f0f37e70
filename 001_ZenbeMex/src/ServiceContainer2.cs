/// <summary>
/// Creates helper objects on first request and keeps them
/// </summary>
internal sealed class ServiceContainer2
{
	/// <summary>
	/// Hands out one helper of each kind for a single shared chart context, building each only when
	/// its getter is first called. Every getter checks its field for null, constructs the helper
	/// with the stored context, keeps it, and returns that same instance on this and every later
	/// call. Callers of one container therefore share helpers. No getter calls another, so they can
	/// be called in any order, and a helper never requested is never built.
	/// </summary>
	[ZenbeMex.XAttr.LinkAttribute]
	private readonly ChartContext4 context;
	/// <summary>
	/// Each field below stays null until its getter runs, then holds for the life of the container
	/// the one instance that getter returns.
	/// </summary>
	private ShapeBuilder3 shapeBuilder;
	private ThemeColorStyle3 tableBuilder;
	private ParagraphStyleDefaults listBuilder;
	private ThemeColorStyles fieldBuilder;
	private StyleBuilder styleBuilder;
	private TemplateBinding numberingBuilder;
	private ThemeColorStyles2 sectionBuilder;
	private HeaderBuilder headerBuilder;
	/// <summary>
	/// footerBuilder and pageNumberBuilder share the FillFormat type but are separate caches; only
	/// the constructor flag passed by their getters tells the two instances apart.
	/// </summary>
	private FillFormat footerBuilder;
	private FillFormat pageNumberBuilder;
	private ThemeColorStyle imageBuilder;
	private StyleLookupApplier hyperlinkBuilder;
	private ChainedResolver bookmarkBuilder;
	private CommentBuilder commentBuilder;
	private MarkerSymbolCycle revisionBuilder;
	private ThemeColorStyle2 footnoteBuilder;
	private ThemeColorSelector paragraphBuilder;
	private ThemeColorPresets runBuilder;
	private HandlerBinding tableCellBuilder;
	private BackgroundThemeStyle fontBuilder;
	private ColorBuilder colorBuilder;
	private BuiltInStyle borderBuilder;
	private MarginBuilder marginBuilder;
	/// <summary>
	/// Computed once, when the container is created, from UnitConverter.dprh applied to 5; being
	/// readonly, it keeps that value afterwards.
	/// </summary>
	internal readonly float DefaultScale = UnitConverter.dprh(5);

	/// <summary>
	/// The context is stored as given and later passed to every helper; nothing here checks it for
	/// null, so a null context would reach the helper constructors.
	/// </summary>
	internal ServiceContainer2(ChartContext4 context)
	{
		this.context = context;
	}
	
	internal ShapeBuilder3 GetShapeBuilder()
	{
		// Null means not yet built; once assigned, the field is never reset, so repeated calls
		// return the same object.
		if (this.shapeBuilder == null)
		{
			this.shapeBuilder = new ShapeBuilder3(this.context);
		}
		return this.shapeBuilder;
	}

	internal ThemeColorStyle3 GetTableBuilder()
	{
		if (this.tableBuilder == null)
		{
			this.tableBuilder = new ThemeColorStyle3(this.context);
		}
		return this.tableBuilder;
	}

	internal ParagraphStyleDefaults GetListBuilder()
	{
		if (this.listBuilder == null)
		{
			this.listBuilder = new ParagraphStyleDefaults(this.context);
		}
		return this.listBuilder;
	}

	internal ThemeColorStyles GetFieldBuilder()
	{
		if (this.fieldBuilder == null)
		{
			this.fieldBuilder = new ThemeColorStyles(this.context);
		}
		return this.fieldBuilder;
	}

	internal StyleBuilder GetStyleBuilder()
	{
		if (this.styleBuilder == null)
		{
			this.styleBuilder = new StyleBuilder(this.context);
		}
		return this.styleBuilder;
	}

	internal TemplateBinding GetNumberingBuilder()
	{
		if (this.numberingBuilder == null)
		{
			this.numberingBuilder = new TemplateBinding(this.context);
		}
		return this.numberingBuilder;
	}

	internal ThemeColorStyles2 GetSectionBuilder()
	{
		if (this.sectionBuilder == null)
		{
			this.sectionBuilder = new ThemeColorStyles2(this.context);
		}
		return this.sectionBuilder;
	}

	internal HeaderBuilder GetHeaderBuilder()
	{
		if (this.headerBuilder == null)
		{
			this.headerBuilder = new HeaderBuilder(this.context);
		}
		return this.headerBuilder;
	}

	internal FillFormat GetFooterBuilder()
	{
		if (this.footerBuilder == null)
		{
			// False marks this FillFormat as the footer one, distinct from the instance
			// GetPageNumberBuilder builds with true; swapping the flags would swap what the two
			// getters return.
			this.footerBuilder = new FillFormat(this.context, false);
		}
		return this.footerBuilder;
	}

	internal FillFormat GetPageNumberBuilder()
	{
		if (this.pageNumberBuilder == null)
		{
			// True here, against false in GetFooterBuilder, so each getter keeps its own
			// FillFormat even though both take the same context.
			this.pageNumberBuilder = new FillFormat(this.context, true);
		}
		return this.pageNumberBuilder;
	}

	internal ThemeColorStyle GetImageBuilder()
	{
		if (this.imageBuilder == null)
		{
			this.imageBuilder = new ThemeColorStyle(this.context);
		}
		return this.imageBuilder;
	}

	internal StyleLookupApplier GetHyperlinkBuilder()
	{
		if (this.hyperlinkBuilder == null)
		{
			this.hyperlinkBuilder = new StyleLookupApplier(this.context);
		}
		return this.hyperlinkBuilder;
	}

	internal ChainedResolver GetBookmarkBuilder()
	{
		if (this.bookmarkBuilder == null)
		{
			this.bookmarkBuilder = new ChainedResolver(this.context);
		}
		return this.bookmarkBuilder;
	}

	internal CommentBuilder GetCommentBuilder()
	{
		if (this.commentBuilder == null)
		{
			this.commentBuilder = new CommentBuilder(this.context);
		}
		return this.commentBuilder;
	}

	internal MarkerSymbolCycle GetRevisionBuilder()
	{
		if (this.revisionBuilder == null)
		{
			this.revisionBuilder = new MarkerSymbolCycle(this.context);
		}
		return this.revisionBuilder;
	}

	internal ThemeColorStyle2 GetFootnoteBuilder()
	{
		if (this.footnoteBuilder == null)
		{
			this.footnoteBuilder = new ThemeColorStyle2(this.context);
		}
		return this.footnoteBuilder;
	}

	internal ThemeColorSelector GetParagraphBuilder()
	{
		if (this.paragraphBuilder == null)
		{
			this.paragraphBuilder = new ThemeColorSelector(this.context);
		}
		return this.paragraphBuilder;
	}

	internal ThemeColorPresets GetRunBuilder()
	{
		if (this.runBuilder == null)
		{
			this.runBuilder = new ThemeColorPresets(this.context);
		}
		return this.runBuilder;
	}

	internal HandlerBinding GetTableCellBuilder()
	{
		if (this.tableCellBuilder == null)
		{
			this.tableCellBuilder = new HandlerBinding(this.context);
		}
		return this.tableCellBuilder;
	}

	internal BackgroundThemeStyle GetFontBuilder()
	{
		if (this.fontBuilder == null)
		{
			this.fontBuilder = new BackgroundThemeStyle(this.context);
		}
		return this.fontBuilder;
	}

	internal ColorBuilder GetColorBuilder()
	{
		if (this.colorBuilder == null)
		{
			this.colorBuilder = new ColorBuilder(this.context);
		}
		return this.colorBuilder;
	}

	internal BuiltInStyle GetBorderBuilder()
	{
		if (this.borderBuilder == null)
		{
			this.borderBuilder = new BuiltInStyle(this.context);
		}
		return this.borderBuilder;
	}

	internal MarginBuilder GetMarginBuilder()
	{
		// Like the other getters, this returns the cached instance after the first call;
		// constructing a fresh MarginBuilder on each call would stop callers from sharing one.
		if (this.marginBuilder == null)
		{
			this.marginBuilder = new MarginBuilder(this.context);
		}
		return this.marginBuilder;
	}
}
