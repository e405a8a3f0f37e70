/// <summary>
/// Reads the document's default run properties. Each command goes first to a property handler bound
/// to this object, and any it declines pass to the parent. Only in Far East layout compat mode,
/// activation resets the defaults with the default font name, and deactivation applies the Far East
/// font layout when font info is set. As a list-level target it returns those defaults and no
/// paragraph format.
/// </summary>
internal sealed class DefaultRunPropertiesHandler : ChildHandler, IListLevelTarget
{
	private readonly PropertyCommandHandler propertyHandler;

	internal DefaultRunPropertiesHandler(RtfReaderState state)
		: base(state)
	{
	    propertyHandler = new PropertyCommandHandler(state, this);
	}

	internal override void OnActivated(ValueBuffer buffer)
	{
		if (GetOptions().GetCompatMode() == CompatMode.FarEastLayout)
		{
			GetDocument().Styles.GetDefaultRunProperties().ResetParagraphs(PropertyBag4.DefaultFontName());
		}
	}

	internal override void OnDeactivated()
	{
		if (GetOptions().GetCompatMode() == CompatMode.FarEastLayout && !GetDocument().Styles.GetDefaultRunProperties().GetFontInfo().IsEmpty())
		{
			DocumentServices.ApplyFontLayout(GetDocument().Styles.GetDefaultRunProperties().FarEastFontName());
		}
	}

	internal override void OnDispatch(ValueBuffer buffer)
	{
		if (!propertyHandler.TryHandle(buffer))
		{
			DispatchToParent(buffer);
		}
	}

	PropertyBag4 IListLevelTarget.GetRunProperties()
	{
		return GetDocument().Styles.GetDefaultRunProperties();
	}

	ParagraphFormat3 IListLevelTarget.GetParagraphFormat()
	{
		return null;
	}
}
