/// <summary>
/// Lays out an owner shape's child entities through a DocumentVisitor4, bracketing the pass with
/// visitor.aztd(this) and visitor.azte(this). Each entity is offered in turn to the structured-tag,
/// drop-down, check-box and form-field text handlers. If none takes it, it falls back to a FieldRun
/// chosen by type or EntityKind. Entities found with IsPageStart() set, which MarkRange sets, are
/// not laid out and have the flag cleared. The inFormField flag and the pendingSpaces list carry
/// state across entities, so U+2002 runs inside a form field are emitted together.
/// </summary>
internal sealed class ShapeOffsetVisitor : LayoutElement
{
	private bool inFormField;

	/// <summary>
	/// Subtracted from the source's Left and Top in GetX and GetY.
	/// </summary>
	private readonly System.Drawing.Point offset = System.Drawing.Point.Empty;

	/// <summary>
	/// Buffers consecutive U+2002 entities inside a form field until FlushPendingSpaces emits them;
	/// five is the count it treats specially.
	/// </summary>
	private readonly System.Collections.Generic.List<LayoutEntity> pendingSpaces = new System.Collections.Generic.List<LayoutEntity>(5);

	internal ShapeOffsetVisitor(LayoutEntity2 source, System.Drawing.Point offset) : base(source)
	{
		this.offset = offset;
	}

	internal override void Layout(DocumentVisitor4 visitor)
	{
		visitor.aztd(this);
		System.Collections.Generic.List<LayoutEntity> list = this.GetOwnerShape().dheq(visitor.aztd());
		for (int i = 0; i < list.Count; i++)
		{
			LayoutEntity entity = list[i];
			// Only a kind-11799 entity that is last in the list gets int.MinValue as its
			// ContentWidth.
			if (entity.EntityKind == 11799 && i == list.Count - 1)
			{
				entity.ContentWidth = int.MinValue;
			}
			// The flag is cleared and nothing is laid out for the entity.
			if (entity.IsPageStart())
			{
				entity.SetPageStart(false);
			}
			else if (!ShapeOffsetVisitor.TryLayoutStructuredTag(visitor, entity) && !ShapeOffsetVisitor.TryLayoutDropDown(visitor, entity) && !ShapeOffsetVisitor.TryLayoutCheckBox(visitor, entity) && !this.TryLayoutFormFieldText(visitor, entity))
			{
				// The handlers in the condition above take the entity in order, and the first
				// returning true wins. Only when none does is a FieldRun built, and it is laid out
				// only if CanMerge is true.
				FieldRun run = ShapeOffsetVisitor.CreateRun(entity);
				if (run != null && run.CanMerge)
				{
					run.Layout(visitor);
					// Kind-9217 entities with solid-circle emphasis get extra label runs laid out
					// after the main run.
					if (entity.HasSolidCircleEmphasis() && entity.EntityKind == 9217)
					{
						foreach (FieldRun labelRun in run.BuildLabelRuns())
						{
							labelRun.Layout(visitor);
						}
					}
				}
			}
		}
		visitor.azte(this);
	}

	/// <summary>
	/// Type tests come first, so an entity of one of the four types never reaches the EntityKind
	/// switch. Unlisted kinds, and ParagraphSectionState of kind 10784, yield null and are not laid
	/// out.
	/// </summary>
	private static FieldRun CreateRun(LayoutEntity entity)
	{
		if (entity is ParagraphSectionState)
		{
			if (entity.EntityKind != 10784)
			{
				return new ElementHandler(entity);
			}
			return null;
		}
		else if (entity is BookmarkElement2)
		{
			return new RunHandler(entity);
		}
		else if (entity is SpecialSymbol)
		{
			return new TextHandler(entity);
		}
		else
		{
			if (entity is FieldNode5)
			{
				// When the chained djmt() check holds, the handler gets a looked-up string instead
				// of the entity's own Text.
				string arg = entity.aqwz().deju().djmt() ? StringTable2.Lookup(-2077228970) : entity.Text;
				return new FieldHandler((LayoutEntity2)entity, arg);
			}
			FieldRun result = null;
			switch (entity.EntityKind)
			{
			case 9217:
			case 10754:
				result = new FieldHandler((LayoutEntity2)entity);
				break;
			case 12803:
				result = new ShapeHandler(entity);
				break;
			case 25604:
				result = new ShapeLayoutNode(entity);
				break;
			case 9754:
				result = new TextHandler(entity);
				break;
			case 9244:
			case 9245:
				result = new BookmarkHandler2(entity);
				break;
			}
			return result;
		}
	}

	internal override float GetX()
	{
		return UnitConverter.dpqx(this.GetSource().Left() - this.offset.X);
	}

	internal override float GetY()
	{
		// The owner shape's efiy() value is added to the top before conversion.
		return UnitConverter.dpqx(this.GetSource().Top() - this.offset.Y + (float)this.GetOwnerShape().efiy());
	}

	internal LayoutNode2 GetOwnerShape()
	{
		return (LayoutNode2)this.GetSource();
	}

	/// <summary>
	/// The drop-down test runs first and claims form fields where deju().djna() holds, so this one
	/// handles only fields where it does not and fkcu is CheckBox.
	/// </summary>
	private static bool TryLayoutCheckBox(DocumentVisitor4 visitor, LayoutEntity entity)
	{
		FormFieldElement formField = entity as FormFieldElement;
		if (formField == null)
		{
			return false;
		}
		if (formField.deju().djna())
		{
			return false;
		}
		if (formField.fkcu != ControlKind.CheckBox)
		{
			return false;
		}
		new FlaggedNode(entity).Layout(visitor);
		return true;
	}

	private static bool TryLayoutDropDown(DocumentVisitor4 visitor, LayoutEntity entity)
	{
		FormFieldElement formField = entity as FormFieldElement;
		if (formField == null)
		{
			return false;
		}
		if (!formField.deju().djna())
		{
			return false;
		}
		new DropDownHandler(entity).Layout(visitor);
		// The entities the enumerator yields after the drop-down, up to and including its field
		// end, are flagged so the main loop skips them.
		LayoutEntity fieldEnd = ShapeOffsetVisitor.FindFieldEnd(entity);
		ShapeOffsetVisitor.MarkRange(entity, fieldEnd);
		return true;
	}

	/// <summary>
	/// Returns the end marker of the nearest FieldMarker ancestor; running out of parents throws
	/// InvalidOperationException.
	/// </summary>
	private static LayoutEntity FindFieldEnd(LayoutEntity entity)
	{
		while (entity != null)
		{
			FieldMarker marker = entity.GetParent() as FieldMarker;
			if (marker != null)
			{
				return marker.GetEndMarker();
			}
			entity = entity.GetParent();
		}
		throw new System.InvalidOperationException(StringTable2.Lookup(-2076982041));
	}

	/// <summary>
	/// Flags each entity the cloned enumerator yields after start and stops once end has been
	/// flagged; if end never appears, flagging runs to the end of the enumeration.
	/// </summary>
	private static void MarkRange(LayoutEntity start, LayoutEntity end)
	{
		TreeEnumerator enumerator = start.aqxa().aqxg().Clone();
		enumerator.SetCurrent((IVersionable)start);
		while (enumerator.MoveNext())
		{
			start = (LayoutEntity)enumerator.Current();
			start.SetPageStart(true);
			if (start == end)
			{
				break;
			}
		}
	}

	/// <summary>
	/// flag means TagContentHandler lays out the content and the entity counts as handled. flag2
	/// means the tag is not at block, cell or row level. Either one causes the tag itself to be
	/// laid out through VisitorElement at both start and end.
	/// </summary>
	private static bool TryLayoutStructuredTag(DocumentVisitor4 visitor, LayoutEntity entity)
	{
		StructuredTagElement tag = entity as StructuredTagElement;
		if (tag == null)
		{
			return false;
		}
		// When bfnl() holds, the linked entity is used in place of the tag for the rest of the
		// method.
		tag = ShapeOffsetVisitor.ResolveStartTag(tag);
		bool flag = tag.bfni() && tag.deju().djnb();
		bool flag2 = tag.bfnk() != ZenbeMex.Markup.MarkupLevel.Block && tag.bfnk() != ZenbeMex.Markup.MarkupLevel.Cell && tag.bfnk() != ZenbeMex.Markup.MarkupLevel.Row;
		bool inline = tag.deju().djnc();
		// A cell or footnote anywhere below the tag's node cancels flag after a warning, leaving
		// only the flag2 path.
		if (flag && (tag.bfnj().GetChild(ZenbeMex.NodeType.Cell, 0, true) != null || tag.bfnj().GetChild(ZenbeMex.NodeType.Footnote, 0, true) != null))
		{
			WarningFormatter.EmitWarning(tag.bfnj().Document.WarningCallback, StringTable2.Lookup(-2076981498), tag.bfnj());
			flag = false;
		}
		if (tag.GetDirection() == FieldState.Start)
		{
			if (flag || flag2)
			{
				new VisitorElement(tag).Layout(visitor);
			}
			if (flag)
			{
				new TagContentHandler(tag, inline).Layout(visitor);
				// Unless bfnd() holds, entities up to and including the one after the linked
				// entity are flagged for skipping.
				if (!tag.bfnd())
				{
					ShapeOffsetVisitor.MarkRange(tag, tag.GetLinkedEntity().GetNext());
				}
			}
		}
		else if (flag || flag2)
		{
			new VisitorElement(tag).Layout(visitor);
		}
		return flag;
	}

	private static StructuredTagElement ResolveStartTag(StructuredTagElement tag)
	{
		if (!tag.bfnl())
		{
			return tag;
		}
		return (StructuredTagElement)tag.GetLinkedEntity();
	}

	/// <summary>
	/// Returns true when the entity is consumed here. A FormFieldElement of kind 0 sets
	/// inFormField. While it is set, U+2002 entities of kinds that CharWidths.awqi accepts are
	/// buffered. The field's end marker, any other accepted character, or kinds 9217 and 10754
	/// flush the buffer. Kinds 12803 and 25604 pass through untouched.
	/// </summary>
	private bool TryLayoutFormFieldText(DocumentVisitor4 visitor, LayoutEntity entity)
	{
		switch (entity.EntityKind)
		{
		case 9217:
		case 10754:
			if (this.inFormField)
			{
				this.FlushPendingSpaces(visitor);
			}
			return false;
		case 12803:
		case 25604:
			return false;
		case 0:
		{
			FormFieldElement formField = entity as FormFieldElement;
			if (formField != null)
			{
				this.inFormField = true;
			}
			else
			{
				if (!this.inFormField || !(entity is FieldMarker) || FieldState.End != entity.GetDirection())
				{
					return false;
				}
				this.FlushPendingSpaces(visitor);
			}
			return true;
		}
		default:
			if (this.inFormField && CharWidths.awqi(entity.EntityKind))
			{
				if (entity.Text[0] == '\u2002')
				{
					this.pendingSpaces.Add(entity);
				}
				else
				{
					this.FlushPendingSpaces(visitor);
					return false;
				}
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Exactly five buffered spaces are emitted as FieldHandler runs with a looked-up string, and
	/// any other count as plain TextHandler runs. Either way the buffer empties and inFormField
	/// resets, even when nothing was buffered.
	/// </summary>
	private void FlushPendingSpaces(DocumentVisitor4 visitor)
	{
		int count = this.pendingSpaces.Count;
		if (0 < count)
		{
			if (5 == count)
			{
				for (int i = 0; i < count; i++)
				{
					new FieldHandler((LayoutEntity2)this.pendingSpaces[i], StringTable2.Lookup(-2076895500)).Layout(visitor);
				}
			}
			else
			{
				for (int j = 0; j < count; j++)
				{
					new TextHandler(this.pendingSpaces[j]).Layout(visitor);
				}
			}
			this.pendingSpaces.Clear();
		}
		this.inFormField = false;
	}
}
