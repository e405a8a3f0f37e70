/// <summary>
/// Wraps a word-processing document reached through brsy, exposing its page count and a few
/// in-place edits: accepting all revisions, clearing comment nodes, adding a page-number field to
/// the primary footer, and replacing VML shapes with text boxes. It also carries a boolean flag
/// through a getter and setter.
/// </summary>
internal abstract class WordDocumentProcessor : ArchiveDocumentBase<ZenbeMex.Document>
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool processedFlag;

	[System.Runtime.CompilerServices.SpecialName]
	public override int PageCount()
	{
		return brsy().PageCount;
	}

	internal bool GetProcessedFlag()
	{
		return processedFlag;
	}

	internal void SetProcessedFlag(bool value)
	{
		processedFlag = value;
	}

	public void AcceptAllRevisions2()
	{
		brsy().AcceptAllRevisions();
	}

	public void RemoveChildNodesOfKind()
	{
		brsy().GetChildNodes(ZenbeMex.NodeType.Comment, isDeep: true).Clear();
	}

	public void InsertHeaderField()
	{
		ZenbeMex.DocumentBuilder documentBuilder = new ZenbeMex.DocumentBuilder(brsy());
		// The field goes into the primary footer, whatever the method name says.
		documentBuilder.MoveToHeaderFooter(ZenbeMex.HeaderFooterType.FooterPrimary);
		documentBuilder.InsertField(ZenbeMex.Fields.FieldType.FieldPage, true);
	}

	public void ConvertShapesToTextBoxes()
	{
		ZenbeMex.DocumentBuilder documentBuilder = new ZenbeMex.DocumentBuilder(brsy());
		// ToArray takes a snapshot first, because the loop inserts and removes shapes while it
		// runs.
		foreach (ZenbeMex.Node node in brsy().GetChildNodes(ZenbeMex.NodeType.Shape, isDeep: true).ToArray())
		{
			ZenbeMex.Drawing.Shape shape = (ZenbeMex.Drawing.Shape)node;
			// Only VML shapes that have children and are not already text boxes are replaced.
			if (!(shape.HasChildNodes && shape.ShapeType != ZenbeMex.Drawing.ShapeType.TextBox && shape.MarkupLanguage == ZenbeMex.Drawing.ShapeMarkupLanguage.Vml))
			{
				continue;
			}
			documentBuilder.MoveTo(shape);
			// The new text box keeps the old position, relative anchoring, size and wrapping; it
			// is then emptied, given the old inner margins and drawn without a border.
			ZenbeMex.Drawing.Shape shape2 = documentBuilder.InsertShape(ZenbeMex.Drawing.ShapeType.TextBox, shape.RelativeHorizontalPosition, shape.Left, shape.RelativeVerticalPosition, shape.Top, shape.Width, shape.Height, shape.WrapType);
			shape2.RemoveAllChildren();
			shape2.TextBox.InternalMarginLeft = shape.TextBox.InternalMarginLeft;
			shape2.TextBox.InternalMarginRight = shape.TextBox.InternalMarginRight;
			shape2.TextBox.InternalMarginTop = shape.TextBox.InternalMarginTop;
			shape2.TextBox.InternalMarginBottom = shape.TextBox.InternalMarginBottom;
			shape2.Stroke.Visible = false;
			// The loop ends only because each append moves the first child out of the old shape;
			// the emptied shape is then removed.
			while (shape.FirstChild != null)
			{
				shape2.AppendChild(shape.FirstChild);
			}
			shape.Remove();
		}
	}
}
