/// <summary>
/// Builds handlers for entries in a font's tables, chosen by a kind and an index. Kind 0 selects
/// the component set and any other kind the source set. GetItem creates a fresh handler from the
/// entry's stored kind code, while GetItems returns one ItemVisitor per set, created on first
/// request and then reused. ItemListBuilder, ChildItemBuilder and HandlerBuilder are also handed
/// this factory, and kind codes with no builder throw ComponentTypeException.
/// </summary>
internal sealed class ItemFactory : IGlyphSource, IHandlerFactory {
	private FontFile5 font;
	private ItemVisitor componentVisitor, sourceVisitor;
	public ItemFactory(FontFile5 font) {
		this.font = font;
	}
	IHandler IGlyphSource.GetItem(IParseHandle kind, int index) {
		switch ((int)kind) {
		case 0:{
			IHandler handler = CreateComponentHandler(index, kind);
			return handler;
		}
		default:{
			IHandler handler = CreateSourceHandler(index, kind);
			return handler;
		}
		}
	}
	/// <summary>
	/// Every non-zero kind shares sourceVisitor, so that visitor keeps whichever kind first created
	/// it; each visitor gets its set's fill style and this factory.
	/// </summary>
	public IRegistry2 GetItems(IParseHandle kind) {
		switch ((int)kind) {
		case 0:{
			if (componentVisitor == null) {
				componentVisitor = new ItemVisitor(font.GetTables().GetComponentSet().GetFillStyle(), kind, this);
			}
			return componentVisitor;
		}
		default:{
			if (sourceVisitor == null) {
				sourceVisitor = new ItemVisitor(font.GetTables().GetSourceSet().GetFillStyle(), kind, this);
			}
			return sourceVisitor;
		}
		}
	}
	private IHandler CreateComponentHandler(int index, IParseHandle kind) {
		ItemSet components = font.GetTables().GetComponentSet();
		// index goes straight into the item list, with no range check here.
		ItemDescriptor descriptor = components.GetItems()[index];
		switch (descriptor.GetKind()) {
		case 1:
			SimpleItemBuilder simple = new SimpleItemBuilder(descriptor, kind);
			return simple;
		case 2:
			ComponentArrayBuilder array = new ComponentArrayBuilder(descriptor, kind);
			return array;
		case 3:
		case 5:
		case 7:
		default:
			// Codes 3, 5 and 7 and any unlisted code land here, while 4 and 6 share one builder.
			throw new ComponentTypeException(string.Format(StringDecoder.DecodeString(312505605), descriptor.GetKind()));
		case 4:
		case 6:
			ComponentItemBuilder item = new ComponentItemBuilder(descriptor, kind);
			return item;
		case 8:
			ItemListBuilder list = new ItemListBuilder(descriptor, kind, this);
			return list;
		}
	}
	private IHandler CreateSourceHandler(int index, IParseHandle kind) {
		ItemSource2 sources = font.GetTables().GetSourceSet();
		BuildContext2 context = sources.Items()[index];
		switch (context.GetKind()) {
		case 1:
			ItemHandlerBuilder handler = new ItemHandlerBuilder(context, kind);
			return handler;
		case 2:
			BindingInitializer binding = new BindingInitializer(context, kind);
			return binding;
		case 3:
			ItemsInitializer items = new ItemsInitializer(context, kind);
			return items;
		case 4:
			SegmentBinder segment = new SegmentBinder(context, kind);
			return segment;
		case 5:
			ChildItemBuilder child = new ChildItemBuilder(context, kind, this);
			return child;
		case 6:
			HandlerBuilder builder = new HandlerBuilder(context, kind, this);
			return builder;
		default:
			throw new ComponentTypeException(string.Format(StringDecoder.DecodeString(312505605), context.GetKind()));
		}
	}
}
