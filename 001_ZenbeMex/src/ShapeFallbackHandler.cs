/*
 * Converts shapes between VML and DrawingML markup while a document is saved, choosing the
 * conversion from the save format, the compatibility mode and the save options. Converted shapes
 * are either attached to the original shape inside a new paragraph held by a ParagraphWrapper, or
 * substituted for it. Substituted pairs go into a shared dictionary, which RemoveShape and
 * ReplaceWithFallback fill before Clear and Refresh read it. Warnings are raised only when the
 * source document has a WarningCallback set.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Lists;
using ZenbeMex.Saving;
using ZenbeMex.XAttr;

internal sealed class ShapeFallbackHandler : IShapeCopier
{
	/// <summary>
	/// Maps each original shape to the shape put in its place. Dictionary.Add throws on a repeated
	/// key, so a shape can be recorded only once.
	/// </summary>
	private readonly Dictionary<ShapeBase, ShapeBase> replacements;

	private readonly SaveContext context;

	private readonly ExportFlags2 flags;

	[LinkAttribute]
	private readonly DocumentVisitor visitor;

	internal ShapeFallbackHandler(SaveContext context, ExportFlags2 flags, DocumentVisitor visitor)
	{
		this.context = context;
		this.flags = flags;
		this.visitor = visitor;
		replacements = new Dictionary<ShapeBase, ShapeBase>();
	}

	/// <summary>
	/// Returns true exactly when NeedsDmlConversion held and ConvertToDml ran, even if ConvertToDml
	/// then returned early for a shape that is not top-level.
	/// </summary>
	public bool CanCopy(ShapeBase shape, bool option)
	{
		if (NeedsDmlConversion(shape))
		{
			ConvertToDml(shape, option);
			return true;
		}
		return false;
	}

	public Shape CopyShape(DocumentBase document, Shape shape)
	{
		Shape result = shape;
		// The input shape is returned unchanged in every branch. Only the attached copy or the
		// document background is affected.
		if (Shape.fefk(shape))
		{
			if (NeedsDmlConversion(shape))
			{
				AttachFallback(GroupShapeFlattener.Flatten(shape, true, context), shape);
			}
			else if (IsLegacyOrOdt() || (context.IsOoxmlFormat() && GetCompatMode() == CompatMode.afgu))
			{
				ConvertBackgroundShape(document);
			}
		}
		return result;
	}

	public void ApplyList(ListCollection lists)
	{
		// Walks the pictures by index, because ConvertListPicture writes the replacement back
		// through fgdl at the same index.
		for (int i = 0; i < lists.fgdp(); i++)
		{
			Shape shape = lists.fgdt(i);
			if (NeedsDmlConversion(shape))
			{
				AttachInlineFallback(shape);
			}
			else if (IsLegacyOrOdt() || (context.IsOoxmlFormat() && GetCompatMode() == CompatMode.afgu))
			{
				ConvertListPicture(lists, i);
			}
		}
	}

	public void RemoveShape(ShapeBase shape)
	{
		if (shape.fenp() && shape.fepy() != null)
		{
			shape.fent().afjb().ante(null);
		}
		DetachIncompleteFallback(shape);
		shape.fenr();
		// Flag 64 is tested as a bitmask and is also passed to ConvertShape.
		bool flag = HasFlag((ExportFlags2)64);
		if (IsLegacyOrOdt() || (flag && !shape.fepz()))
		{
			ShapeBase fighter = ShapeHelper2.ConvertShape(shape, context, flag);
			if (fighter != null)
			{
				fighter.Accept(visitor);
				replacements.Add(shape, fighter);
			}
			// Issued even when ConvertShape returned null and nothing was recorded.
			Warn(WarningType.MinorFormattingLoss, WarningSource.DrawingML, string.Format(StringTable2.Lookup(-2076340903), FileFormatUtil.ffpm(context.GetSaveFormat())));
			return;
		}
		if (context.IsOoxmlFormat())
		{
			if (shape.feqg())
			{
				ParseState3.evfw(context.SourceDocument);
			}
			if (shape.fepy() != null)
			{
				// When the fepy shape itself still needs DrawingML conversion, the wrapper content
				// is cleared instead of being visited.
				if (NeedsDmlConversion(shape.fepy()))
				{
					shape.fent().afjb().ante(null);
				}
				else
				{
					HandleFallback(shape);
				}
				return;
			}
			// Floating top-level shapes with no fepy shape get a converted copy attached in the
			// same paragraph-and-wrapper form that AttachFallback builds. A ChartPartBuilder with
			// cgkh set is rebuilt through ShapeConverter4 first.
			if (ShapeHelper2.IsFloatingTopLevel(shape, GetCompatMode()))
			{
				ShapeBase converted = ShapeHelper2.ConvertShapeCore(shape, context, true);
				if (converted != null)
				{
					if (shape.feqe() is ChartPartBuilder chartPart && chartPart.cgkh())
					{
						converted = ShapeConverter4.Create((Shape)converted, false, false, context);
					}
					Paragraph paragraph = new Paragraph(shape.Document);
					paragraph.AppendChild(converted);
					ParagraphWrapper wrapper = new ParagraphWrapper();
					wrapper.ante(paragraph);
					shape.fent().afgc(wrapper);
					HandleFallback(shape);
				}
				return;
			}
		}
		else
		{
			if (context.saveOptions.fhre())
			{
				return;
			}
			// Fallback mode replaces the shape; DrawingML mode continues to the FillRules check;
			// any other mode leaves the shape alone.
			switch (context.saveOptions.DmlRenderingMode)
			{
			case DmlRenderingMode.Fallback:
				ReplaceWithFallbackIfAllowed(shape);
				return;
			default:
				return;
			case DmlRenderingMode.DrawingML:
				break;
			}
			if (FillRules.ehvt(shape, context.saveOptions.ImlRenderingMode == ImlRenderingMode.InkML))
			{
				ReplaceWithFallbackIfAllowed(shape);
			}
		}
	}

	private static void DetachIncompleteFallback(ShapeBase shape)
	{
		// Compares counts of the listed node types, searched deeply, in the wrapper content and in
		// the shape. With 3 runs in the wrapper and 5 in the shape, for example, the wrapper
		// content is dropped.
		if (shape.fepy() != null && shape.feqe().annz() == ShapeType2.ajvy)
		{
			ParagraphWrapper wrapper = shape.fent().afjb();
			NodeType[] nodeTypeToCompare = new NodeType[10]
			{
				NodeType.BookmarkStart,
				NodeType.BookmarkEnd,
				NodeType.FieldStart,
				NodeType.FieldEnd,
				NodeType.Comment,
				NodeType.CommentRangeStart,
				NodeType.CommentRangeEnd,
				NodeType.Run,
				NodeType.SpecialChar,
				NodeType.OfficeMath
			};
			int count = wrapper.ante().fcnz(nodeTypeToCompare, true).Count;
			int count2 = shape.fcnz(nodeTypeToCompare, true).Count;
			if (count < count2)
			{
				wrapper.ante(null);
			}
		}
	}

	public void Clear()
	{
		// Each unordered pair of keys is visited once and checked in both directions. Four keys
		// give six pairs. When fesu links the originals but not their replacements, the
		// replacement's TextBox.Next is set to copy the link.
		List<ShapeBase> list = new List<ShapeBase>(replacements.Keys);
		for (int i = 0; i < list.Count - 1; i++)
		{
			for (int j = i + 1; j < list.Count; j++)
			{
				if (!list[i].feoh() || !list[j].feoh())
				{
					continue;
				}
				Shape shape = (Shape)list[i];
				Shape shape2 = (Shape)list[j];
				Shape shape3 = (Shape)replacements[shape];
				Shape shape4 = (Shape)replacements[shape2];
				if (TextBox.fesu(shape, shape2) && !TextBox.fesu(shape3, shape4))
				{
					shape3.TextBox.Next = shape4.TextBox;
				}
				if (TextBox.fesu(shape2, shape) && !TextBox.fesu(shape4, shape3))
				{
					shape4.TextBox.Next = shape3.TextBox;
				}
			}
		}
	}

	private void ReplaceWithFallbackIfAllowed(ShapeBase shape)
	{
		// Nothing is replaced while MailMerge.fgqe() is true.
		if (!context.SourceDocument.MailMerge.fgqe())
		{
			ReplaceWithFallback(shape);
		}
	}

	private void HandleFallback(ShapeBase shape)
	{
		// In afgu mode the shape is substituted. Otherwise only its fepy shape is visited and the
		// shape stays in place.
		if (GetCompatMode() == CompatMode.afgu)
		{
			ReplaceWithFallback(shape);
		}
		else
		{
			shape.fepy().Accept(visitor);
		}
	}

	private void ReplaceWithFallback(ShapeBase shape)
	{
		// Read before AcceptReplacement runs, and recorded only when that call returns true.
		ShapeBase shapeBase = shape.fepy();
		if (ShapeHelper2.AcceptReplacement(shape, visitor))
		{
			Warn(WarningType.MinorFormattingLoss, WarningSource.DrawingML, StringTable2.Lookup(-2076340854));
			replacements.Add(shape, shapeBase);
		}
	}

	private bool ShouldWrapFallback(ShapeBase shape)
	{
		if (NeedsDmlConversion(shape))
		{
			// Signature lines and shapes with feop set are always wrapped. Other shapes follow
			// feql.
			if (!shape.IsSignatureLine && !shape.feop())
			{
				return shape.feql();
			}
			return true;
		}
		return false;
	}

	private static void AttachFallback(ShapeBase fallback, ShapeBase shape)
	{
		// A null converted shape is silently ignored.
		if (fallback != null)
		{
			Paragraph paragraph = new Paragraph(shape.Document);
			paragraph.AppendChild(fallback);
			ParagraphWrapper wrapper = new ParagraphWrapper();
			wrapper.ante(paragraph);
			shape.fent().afgc(wrapper);
		}
	}

	private void ConvertListPicture(ListCollection lists, int index)
	{
		Shape shape = lists.fgdt(index);
		ShapeBase shapeBase = shape.fepy();
		// A DML picture whose fepy is VML has that VML shape detached and stored at the index. Any
		// other DML picture is converted by ConvertShapeCore. A VML picture with a DML fepy keeps
		// its place and gets bfvw(790).
		if (shape.MarkupLanguage == ShapeMarkupLanguage.Dml)
		{
			if (shapeBase != null && shapeBase.MarkupLanguage == ShapeMarkupLanguage.Vml)
			{
				shapeBase.Remove();
				lists.fgdl(index, (Shape)shapeBase);
			}
			else
			{
				ShapeBase sourceSp = ShapeHelper2.ConvertShapeCore(shape, context, HasFlag((ExportFlags2)64));
				lists.fgdl(index, (Shape)sourceSp);
			}
		}
		else if (shapeBase != null && shapeBase.MarkupLanguage == ShapeMarkupLanguage.Dml)
		{
			shape.fent().bfvw(790);
		}
	}

	private void AttachInlineFallback(Shape shape)
	{
		ShapeBase shapeBase = GroupShapeFlattener.Flatten(shape, false, context);
		// Forced inline before being attached as the list picture's converted shape.
		shapeBase.WrapType = WrapType.Inline;
		AttachFallback(shapeBase, shape);
	}

	private void Warn(WarningType type, WarningSource source, string description)
	{
		IWarningCallback warningCallback = context.SourceDocument.WarningCallback;
		if (warningCallback != null)
		{
			warningCallback.Warning(new WarningInfo(type, source, description));
		}
	}

	private void ConvertBackgroundShape(DocumentBase document)
	{
		Shape backgroundShape = document.BackgroundShape;
		ShapeBase shapeBase = backgroundShape.fepy();
		if (backgroundShape.MarkupLanguage == ShapeMarkupLanguage.Dml)
		{
			if (shapeBase != null && shapeBase.MarkupLanguage == ShapeMarkupLanguage.Vml)
			{
				shapeBase.Remove();
				document.fcxp((Shape)shapeBase);
			}
			else
			{
				ShapeBase sourceSp = ShapeHelper2.ConvertShapeCore(backgroundShape, context, HasFlag((ExportFlags2)64));
				document.fcxp((Shape)sourceSp);
			}
		}
		else if (shapeBase != null && shapeBase.MarkupLanguage == ShapeMarkupLanguage.Dml)
		{
			backgroundShape.fent().bfvw(790);
		}
	}

	private bool NeedsDmlConversion(ShapeBase shape)
	{
		// True only for a VML shape with no DML fepy shape, saved with OoxmlSaveOptions in afgr
		// mode.
		if (shape.MarkupLanguage == ShapeMarkupLanguage.Vml && (shape.fepy() == null || shape.fepy().MarkupLanguage != ShapeMarkupLanguage.Dml) && context.saveOptions is OoxmlSaveOptions)
		{
			return GetCompatMode() == CompatMode.afgr;
		}
		return false;
	}

	private void ConvertToDml(ShapeBase shape, bool option)
	{
		if (!shape.IsTopLevel)
		{
			return;
		}
		shape.fenm();
		ShapeBase shapeBase = GroupShapeFlattener.Flatten(shape, false, context);
		// A flattened group with no children and type ajvz removes the original shape and stops.
		if (shapeBase.IsGroup && !shapeBase.HasChildNodes && shapeBase.feqe().annz() == ShapeType2.ajvz)
		{
			shape.Remove();
			return;
		}
		// Wrapping keeps the original shape. Otherwise it is replaced outright, which triggers the
		// formatting-loss warning.
		if (ShouldWrapFallback(shape))
		{
			AttachFallback(shapeBase, shape);
		}
		else
		{
			ShapeHelper2.ReplaceShape(shape, shapeBase, false);
			Warn(WarningType.MinorFormattingLoss, WarningSource.Shapes, StringTable2.Lookup(-2076340740));
		}
		shapeBase.Accept(visitor);
		if (shape.NodeType != NodeType.GroupShape)
		{
			shapeBase.fenh();
		}
	}

	private CompatMode GetCompatMode()
	{
		// Recomputed on every call. The options argument is null whenever the save options are not
		// OoxmlSaveOptions.
		return ParseState3.evfu(context.SourceDocument.fcvt(), context.saveOptions as OoxmlSaveOptions);
	}

	private bool IsLegacyOrOdt()
	{
		// True for any legacy format and for Odt or Ott.
		if (!context.IsLegacyFormat() && context.GetSaveFormat() != SaveFormat.Odt)
		{
			return context.GetSaveFormat() == SaveFormat.Ott;
		}
		return true;
	}

	private bool HasFlag(ExportFlags2 flag)
	{
		// Every bit of the flag must be set. For example, flags 0x41 tested against 64 gives true,
		// and 0x01 gives false.
		return (flags & flag) == flag;
	}

	public void Refresh()
	{
		// Passes each recorded pair to ReplaceShape with replacement first and original second,
		// the reverse of the argument order ConvertToDml uses.
		foreach (KeyValuePair<ShapeBase, ShapeBase> item in replacements)
		{
			ShapeHelper2.ReplaceShape(item.Value, item.Key, false);
		}
	}
}
