/// <summary>
/// Writes one record of entries between open and close markers, then writes the objects it
/// references after its footer. Write both reads and changes state: a non-empty layer name sets the
/// display mode, and full screen mode creates the overlay layer. The overlay layer and the
/// annotation writer exist only after their getters are called, and their entries appear only then.
/// </summary>
internal sealed class PageMarkupWriter : ContextualItem
{
	/// <summary>
	/// Null until GetOverlayLayer runs; while it is null, neither its entry nor its object is
	/// written.
	/// </summary>
	private ExportOptions4 overlayLayer;

	private PageLayout clipShape;

	private PageMode displayMode;

	private readonly ContentCollector metadataWriter;

	private readonly SkipListTable bodyWriter;

	/// <summary>
	/// Created only if Context.IsEnabled() is true at construction. Write uses this field and
	/// directiveBuilder under the same check, so that check must give the same answer when Write
	/// runs.
	/// </summary>
	private TableEncoder tableEncoder;

	private DirectiveBuilder directiveBuilder;

	private ManifestWriter4 annotationWriter;

	internal PageMarkupWriter(ConversionContext context)
		: base(context)
	{
		metadataWriter = new ContentCollector(context);
		bodyWriter = new SkipListTable(context);
		if (Context.IsEnabled())
		{
			tableEncoder = new TableEncoder(Context);
			directiveBuilder = new DirectiveBuilder(Context);
		}
	}

	public override void Write(OffsetTableWriter writer)
	{
		writer.SetCipher(ResolveAccessor());
		writer.WriteRecord(this);
		writer.WriteOpenMarker();
		writer.WriteEntry(ResourceStrings2.GetString(-922785460), ResourceStrings2.GetString(-922784480));
		writer.WriteEntry(ResourceStrings2.GetString(-922784463), metadataWriter.FormatIndex());
		// A non-empty layer name sets the display mode to UseOC. As a result, the body table's
		// entry below is skipped, and the page mode entry writes UseOC in its place.
		string text = GetContext().GetWriter().GetLayerName();
		if (!string.IsNullOrEmpty(text))
		{
			SetDisplayMode(PageMode.UseOC);
			writer.WriteRaw(ResourceStrings2.GetString(-922784508));
			writer.WriteOpenMarker();
			// Both nested entries format the same layer name with the same format string.
			writer.WriteEntry(ResourceStrings2.GetString(-922784496), string.Format(ResourceStrings2.GetString(-923343756), text));
			writer.WriteRaw(ResourceStrings2.GetString(-922784028));
			writer.WriteOpenMarker();
			writer.WriteEntry(ResourceStrings2.GetString(-922784021), string.Format(ResourceStrings2.GetString(-923343756), text));
			writer.WriteCloseMarker();
			writer.WriteCloseMarker();
		}
		writer.WriteEntry(ResourceStrings2.GetString(-922784002), bodyWriter.GetHeadName());
		// A non-empty body table writes the same key as the page mode entry below, which takes
		// precedence when a display mode is set.
		if (!bodyWriter.IsEmpty() && displayMode == default(PageMode))
		{
			writer.WriteEntry(ResourceStrings2.GetString(-922784050), ResourceStrings2.GetString(-922784034));
		}
		// Full screen mode creates the overlay layer if it is missing, before the overlay check
		// below, so that the layer is referenced and written.
		if (GetDisplayMode() == PageMode.FullScreen)
		{
			GetOverlayLayer().SetOutlineModeSet(true);
		}
		if (overlayLayer != null)
		{
			writer.WriteEntry(ResourceStrings2.GetString(-922784085), overlayLayer.FormatIndex());
		}
		// The default enum value means unset, so the entry is left out; the page mode check below
		// works the same way.
		if (clipShape != default(PageLayout))
		{
			writer.WriteEntry(ResourceStrings2.GetString(-922784126), PdfNameLookup.GetPageLayoutName(clipShape));
		}
		if (displayMode != default(PageMode))
		{
			writer.WriteEntry(ResourceStrings2.GetString(-922784050), PdfNameLookup.GetPageModeName(displayMode));
		}
		// HasAnnotationWriter is checked instead of calling GetAnnotationWriter, because the
		// getter would create an annotation writer and so always write the entry.
		if (HasAnnotationWriter())
		{
			writer.WriteEntry(ResourceStrings2.GetString(-922784112), GetAnnotationWriter().FormatIndex());
		}
		if (Context.IsEnabled())
		{
			writer.WriteEntry(ResourceStrings2.GetString(-922784160), directiveBuilder.FormatIndex());
			writer.WriteEntry(ResourceStrings2.GetString(-922784144), ResourceStrings2.GetString(-923334665));
			writer.WriteRaw(ResourceStrings2.GetString(-923276259));
			writer.WriteOpenMarker();
			writer.WriteEntry(ResourceStrings2.GetString(-922785460), ResourceStrings2.GetString(-922784181));
			writer.WriteNamedText(ResourceStrings2.GetString(-922784217), ResourceStrings2.GetString(-922784213), true);
			writer.WriteEntry(ResourceStrings2.GetString(-922785502), ResourceStrings2.GetString(-922784253));
			writer.WriteNamedText(ResourceStrings2.GetString(-922784238), ResourceStrings2.GetString(-922783759), true);
			writer.WriteEntry(ResourceStrings2.GetString(-922783804), tableEncoder.FormatIndex());
			writer.WriteCloseMarker();
			writer.WriteRaw(ResourceStrings2.GetString(-923330056));
		}
		// Referenced objects are written only after this record's footer, under the same
		// conditions that decided whether their indexes were written above.
		writer.WriteCloseMarker();
		writer.WriteFooter();
		if (overlayLayer != null)
		{
			overlayLayer.Write(writer);
		}
		if (HasAnnotationWriter())
		{
			GetAnnotationWriter().Write(writer);
		}
		metadataWriter.Write(writer);
		bodyWriter.WriteTo(writer);
		if (Context.IsEnabled())
		{
			tableEncoder.Write(writer);
			directiveBuilder.Write(writer);
		}
	}

	internal ContentCollector GetMetadataWriter()
	{
		return metadataWriter;
	}

	internal SkipListTable GetBodyWriter()
	{
		return bodyWriter;
	}

	internal PageLayout GetClipShape()
	{
		return clipShape;
	}

	internal void SetClipShape(PageLayout layout)
	{
		clipShape = layout;
	}

	internal ManifestWriter4 GetAnnotationWriter()
	{
		if (annotationWriter == null)
		{
			annotationWriter = new ManifestWriter4(Context);
		}
		return annotationWriter;
	}

	/// <summary>
	/// Reads the field directly so that the check does not trigger lazy creation.
	/// </summary>
	private bool HasAnnotationWriter()
	{
		return annotationWriter != null;
	}

	/// <summary>
	/// Creates the overlay layer on the first call and returns the same one afterwards. Write calls
	/// this when the display mode is full screen.
	/// </summary>
	internal ExportOptions4 GetOverlayLayer()
	{
		if (overlayLayer == null)
		{
			overlayLayer = new ExportOptions4(Context);
		}
		return overlayLayer;
	}

	internal PageMode GetDisplayMode()
	{
		return displayMode;
	}

	internal void SetDisplayMode(PageMode mode)
	{
		displayMode = mode;
	}
}
