/*
 * Resolves text-format values for one node whose data lives in an IPropertyBag, in one of two
 * modes. In field-tree mode the field value's tree is present; in axis mode the current axis may
 * hold local formatting and the base axis supplies inherited formatting. GetRawValue,
 * GetDefaultValue and GetRootEntry pick a TextFormat by mode and by the theme flag. SetDirty and
 * ResetEntries create or reshape the current axis. Every axis and field access goes through the
 * source, so axes set here are stored back in the bag.
 */
using System.Collections.Generic;

internal sealed class NodeContext : ContextBase6
{
	[ZenbeMex.XAttr.LinkAttribute]
	private readonly IPropertyBag source;

	internal NodeContext(IPropertyBag source, ChartPartBuilder parentSection) : base(parentSection)
	{
		this.source = source;
	}

	/// <summary>
	/// Without a base axis only the base reset runs. Otherwise entries are unlocked first. With a
	/// local axis and the theme off, the base axis format is then copied into every entry, and the
	/// entries are locked again.
	/// </summary>
	protected override void ResetEntries()
	{
		base.ResetEntries();
		bool flag = this.GetBaseAxis() == null;
		if (!flag)
		{
			foreach (NodeReference2 paragraph in this.GetRevisionEntries())
			{
				paragraph.GetParagraphAttributes().SetLocked(false);
			}
			bool flag2 = this.HasLocalAxis() && !this.IsThemeEnabled();
			if (flag2)
			{
				this.SetDirty(false);
				foreach (TextFormat value in this.GetEntries())
				{
					this.GetBaseAxis().GetTextFormat().CopyPropertiesTo(value);
				}
				foreach (NodeReference2 entry in this.GetRevisionEntries())
				{
					entry.GetParagraphAttributes().SetLocked(true);
				}
			}
		}
	}

	protected override object GetRawValue(int nodeId)
	{
		// With a field tree and a local axis, only the first item's default run properties are
		// read. If they are missing or lack the property, the result is null.
		bool flag = this.HasFieldTree() && this.HasLocalAxis();
		TextFormat format;
		object result;
		if (flag)
		{
			format = this.GetFieldValue().GetFirstItem().GetParagraphAttributes().GetDefaultRunProperties();
			bool flag2 = format == null;
			if (flag2)
			{
				result = null;
				return result;
			}
			bool flag3 = !StylePropertyMapper.HasProperty(format, nodeId);
			if (flag3)
			{
				result = null;
				return result;
			}
			result = this.GetThemedValue(nodeId, format);
			return result;
		}
		else
		{
			// Candidates are tried in order, and the first format holding the property wins: the
			// current axis (theme on), then the base axis end properties (theme on) or its text
			// format (no local axis, or theme on), then the layout info format (theme off). The
			// stored value of the winner is passed through source.ResolveValue.
			TextFormat found = null;
			bool flag4 = this.IsThemeEnabled() && this.GetCurrentAxis() != null && StylePropertyMapper.HasProperty(this.GetCurrentAxis().GetTextFormat(), nodeId);
			if (flag4)
			{
				found = this.GetCurrentAxis().GetTextFormat();
			}
			bool flag5 = found == null && this.GetBaseAxis() != null;
			if (flag5)
			{
				bool flag6 = !this.HasLocalAxis() || this.IsThemeEnabled();
				if (flag6)
				{
					TextFormat endProperties = this.GetBaseAxis().GetParagraph().GetEndProperties();
					bool flag7 = this.IsThemeEnabled() && StylePropertyMapper.HasProperty(endProperties, nodeId);
					if (flag7)
					{
						found = endProperties;
					}
					else
					{
						bool flag8 = StylePropertyMapper.HasProperty(this.GetBaseAxis().GetTextFormat(), nodeId);
						if (flag8)
						{
							found = this.GetBaseAxis().GetTextFormat();
						}
					}
				}
			}
			bool flag9 = found == null && !this.IsThemeEnabled() && StylePropertyMapper.HasProperty(this.GetLayoutInfo().GetTextFormat(), nodeId);
			if (flag9)
			{
				found = this.GetLayoutInfo().GetTextFormat();
			}
			bool flag10 = found == null;
			if (flag10)
			{
				result = null;
				return result;
			}
			format = found;
			object value = this.GetStoredValue(nodeId, format);
			result = this.source.ResolveValue(nodeId, value);
			return result;
		}
	}

	protected override object GetDefaultValue(int nodeId)
	{
		bool flag = this.HasFieldTree();
		if (flag)
		{
			// A field tree with no paragraphs, or whose first paragraph lacks default run
			// properties, uses GetFallbackValue, but only when a local axis exists. Every other
			// case tries the source override first, then the base default.
			bool flag2 = this.GetFieldValue().GetTree().GetParagraphs().Count == 0 || !this.GetFieldValue().GetTree().GetParagraphs()[0].GetParagraphAttributes().HasDefaultRunProperties();
			if (flag2)
			{
				bool flag3 = this.HasLocalAxis();
				if (flag3)
				{
					object result = NodeContext.GetFallbackValue(nodeId);
					return result;
				}
			}
		}
		object obj = this.source.GetOverrideValue(nodeId);
		bool flag4 = obj != null;
		object result2;
		if (flag4)
		{
			result2 = obj;
		}
		else
		{
			result2 = base.GetDefaultValue(nodeId);
		}
		return result2;
	}

	protected override IEnumerable<TextFormat> GetEntries()
	{
		return new VisibleChildren(this.GetParagraphList(), this.IsThemeEnabled());
	}

	protected override IEnumerable<NodeReference2> GetRevisionEntries()
	{
		// This method never returns null. With no tree and no current axis it returns an empty
		// list, so callers can enumerate without checks.
		IList<NodeReference2> list = this.GetParagraphList();
		bool flag = list == null;
		IEnumerable<NodeReference2> result;
		if (flag)
		{
			IList<NodeReference2> list2 = new List<NodeReference2>();
			result = list2;
		}
		else
		{
			result = list;
		}
		return result;
	}

	protected override void SetDirty(bool createMissingElements)
	{
		// Does nothing when a field tree exists. With the theme on, it ensures a current axis with
		// a paragraph. If that paragraph has no items, it adds one Field2 carrying the source text
		// and a clone of the end properties of the base axis paragraph, or of the current
		// paragraph when there is no base axis.
		bool flag = this.HasFieldTree();
		if (!flag)
		{
			bool flag2 = this.IsThemeEnabled();
			if (flag2)
			{
				bool flag3 = this.GetCurrentAxis() == null;
				if (flag3)
				{
					this.SetCurrentAxis(new ChartAxis3());
				}
				this.GetCurrentAxis().EnsureParagraph();
				bool flag4 = this.GetCurrentAxis().GetParagraph().GetItems().Count > 0;
				if (!flag4)
				{
					Field2 field = new Field2(((this.GetBaseAxis() != null) ? this.GetBaseAxis().GetParagraph() : this.GetCurrentAxis().GetParagraph()).GetEndProperties().Clone());
					field.Text(this.source.GetText());
					this.GetCurrentAxis().GetParagraph().AddItem(field);
				}
			}
			else
			{
				// With the theme off, the current axis is replaced when it is missing, or when it
				// is empty while the base axis has content. The replacement is a clone of the base
				// axis, or a new ChartAxis3 if there is none. A paragraph is forced only when
				// createMissingElements is true.
				bool flag5 = this.GetCurrentAxis() == null || (this.GetCurrentAxis().IsEmpty() && this.GetBaseAxis() != null && !this.GetBaseAxis().IsEmpty());
				if (flag5)
				{
					this.SetCurrentAxis((this.GetBaseAxis() != null) ? this.GetBaseAxis().Clone() : new ChartAxis3());
				}
				bool flag6 = createMissingElements;
				if (flag6)
				{
					this.GetCurrentAxis().EnsureParagraph();
				}
			}
		}
	}

	private IList<NodeReference2> GetParagraphList()
	{
		bool flag = this.HasFieldTree();
		IList<NodeReference2> result;
		if (flag)
		{
			IList<NodeReference2> paragraphs = this.GetFieldValue().GetTree().GetParagraphs();
			result = paragraphs;
		}
		else
		{
			bool flag2 = this.GetCurrentAxis() == null;
			if (flag2)
			{
				result = null;
			}
			else
			{
				result = this.GetCurrentAxis().GetParagraphs();
			}
		}
		return result;
	}

	private static object GetFallbackValue(int nodeId)
	{
		// Id 190 gives 18 points, id 230 gives a font found by a StringTable2 name, and every
		// other id gives FontProperties.GetDefault.
		bool flag = nodeId != 190;
		object result;
		if (flag)
		{
			bool flag2 = nodeId == 230;
			if (flag2)
			{
				result = FontInfo4.FromName(StringTable2.Lookup(-2076910145));
				return result;
			}
		}
		else
		{
			result = UnitConverter.FromPoints(18.0);
			return result;
		}
		result = FontProperties.GetDefault(nodeId);
		return result;
	}

	private FieldValue GetFieldValue()
	{
		return this.source.GetFieldValue();
	}

	private ChartAxis3 GetCurrentAxis()
	{
		return this.source.GetAxis();
	}

	private void SetCurrentAxis(ChartAxis3 value)
	{
		this.source.SetAxis(value);
	}

	private AttributeValue GetAttributeValue()
	{
		return this.source.GetAttribute();
	}

	private ChartAxis3 GetBaseAxis()
	{
		return this.source.GetBaseAxis();
	}

	internal override TextFormat GetRootEntry()
	{
		NodeReference2 paragraph;
		// If the tree has no first item, a new NodeReference2 is added to it, so reading the root
		// entry can change the tree. The result is the last run's properties, or the paragraph's
		// default run properties when there is no run.
		bool flag = this.GetFieldValue() == null || this.GetFieldValue().GetTree() == null;
		if (flag)
		{
			bool flag2 = this.GetCurrentAxis() == null;
			if (flag2)
			{
				return null;
			}
			paragraph = this.GetCurrentAxis().GetParagraph();
		}
		else
		{
			bool flag3 = this.GetFieldValue().GetFirstItem() == null;
			if (flag3)
			{
				this.GetFieldValue().GetTree().GetParagraphs().Add(new NodeReference2());
			}
			paragraph = this.GetFieldValue().GetFirstItem();
		}
		TextFormat result;
		bool flag4 = paragraph.GetLastRun() == null;
		if (flag4)
		{
			result = paragraph.GetParagraphAttributes().GetDefaultRunProperties();
		}
		else
		{
			result = paragraph.GetLastRun().GetProperties();
		}
		return result;
	}

	private bool HasFieldTree()
	{
		return this.GetFieldValue() != null && this.GetFieldValue().GetTree() != null;
	}

	private bool HasLocalAxis()
	{
		// True when the current axis exists and is not empty. Also true when the source has an
		// attribute value, even with no axis at all.
		return (this.GetCurrentAxis() != null && !this.GetCurrentAxis().IsEmpty()) || this.GetAttributeValue() != null;
	}
}
