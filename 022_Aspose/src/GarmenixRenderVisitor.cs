/// <summary>
/// Defines one virtual callback for each Garmenix element kind, plus one each for BezierSegment2
/// and RasterNode. Every body is empty, so a subclass overrides only the callbacks it needs. Page,
/// canvas, path and path figure have Enter and Leave pairs; the other kinds have only Enter.
/// CanEnterGroup is the only member that returns a value.
/// </summary>
internal class GarmenixRenderVisitor
{
	[AutoporterFlag(true)]
	public virtual void EnterPage(Aspose.Rendering.GarmenixPage page)
	{
	}

	[AutoporterFlag(true)]
	public virtual void LeavePage(Aspose.Rendering.GarmenixPage page)
	{
	}

	[AutoporterFlag(true)]
	public virtual void EnterCanvas(Aspose.Rendering.GarmenixCanvas canvas)
	{
	}

	[AutoporterFlag(true)]
	public virtual void LeaveCanvas(Aspose.Rendering.GarmenixCanvas canvas)
	{
	}

	[AutoporterFlag(true)]
	public virtual void EnterGlyphs(Aspose.Rendering.GarmenixGlyphs glyphs)
	{
	}

	[AutoporterFlag(true)]
	public virtual void EnterPath(Aspose.Rendering.GarmenixPath path)
	{
	}

	[AutoporterFlag(true)]
	public virtual void LeavePath(Aspose.Rendering.GarmenixPath path)
	{
	}

	[AutoporterFlag(true)]
	public virtual void EnterPathFigure(Aspose.Rendering.GarmenixPathFigure figure)
	{
	}

	[AutoporterFlag(true)]
	public virtual void LeavePathFigure(Aspose.Rendering.GarmenixPathFigure figure)
	{
	}

	[AutoporterFlag(true)]
	public virtual void EnterPolyLineSegment(Aspose.Rendering.GarmenixPolyLineSegment segment)
	{
	}

	/// <summary>
	/// Takes a BezierSegment2 rather than a Garmenix type, as EnterItem below takes a RasterNode.
	/// </summary>
	[AutoporterFlag(true)]
	public virtual void EnterBlock(BezierSegment2 segment)
	{
	}

	[AutoporterFlag(true)]
	public virtual void EnterItem(RasterNode node)
	{
	}

	[AutoporterFlag(true)]
	public virtual void EnterBookmark(Aspose.Rendering.GarmenixBookmark bookmark)
	{
	}

	[AutoporterFlag(true)]
	public virtual void EnterOutlineItem(Aspose.Rendering.GarmenixOutlineItem item)
	{
	}

	[AutoporterFlag(true)]
	public virtual void EnterTextField(Aspose.Rendering.GarmenixTextField field)
	{
	}

	[AutoporterFlag(true)]
	public virtual void EnterCheckBox(Aspose.Rendering.GarmenixCheckBox checkBox)
	{
	}

	[AutoporterFlag(true)]
	public virtual void EnterComboBox(Aspose.Rendering.GarmenixComboBox comboBox)
	{
	}

	[AutoporterFlag(true)]
	public virtual void EnterRadioButton(Aspose.Rendering.GarmenixRadioButton radioButton)
	{
	}

	[AutoporterFlag(true)]
	public virtual void EnterButton(Aspose.Rendering.GarmenixButton button)
	{
	}

	/// <summary>
	/// Returns true unless a subclass overrides it; EnterGroup is a separate no-op callback.
	/// </summary>
	[AutoporterFlag(true)]
	public virtual bool CanEnterGroup(Aspose.Rendering.GarmenixGroup group)
	{
		return true;
	}

	[AutoporterFlag(true)]
	public virtual void EnterGroup(Aspose.Rendering.GarmenixGroup group)
	{
	}
}
