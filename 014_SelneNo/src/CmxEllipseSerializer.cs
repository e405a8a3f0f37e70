/*
 * Fills a CmxEllipseSpec from the active reader of a NestedStreamContext, or hands a spec to the
 * context's document builder.
 */
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;

internal sealed class CmxEllipseSerializer : CmxReaderBase, IRecordWriter<CmxEllipseSpec>
{
	public void Write(NestedStreamContext context, CmxEllipseSpec spec)
	{
		bmtj(context);
		ReadSpec(context, spec);
	}

	/// <summary>
	/// Part 1 runs only bmtj and part 2 only the field reads; any other part does nothing.
	/// </summary>
	public void WriteWithHeader(NestedStreamContext context, CmxEllipseSpec spec, byte part, int length)
	{
		switch (part)
		{
		case 1:
			bmtj(context);
			break;
		case 2:
			ReadSpec(context, spec);
			break;
		}
	}

	public void WriteWithTag(NestedStreamContext context, CmxEllipseSpec spec, ushort tag)
	{
		CmxDocumentBuilder builder = context.GetOptions();
		builder.ApplyEllipseSpec(spec);
	}

	/// <summary>
	/// Fields are read in this fixed order: four bivk values, three bivi values, then one byte,
	/// where any nonzero value sets Pie.
	/// </summary>
	private void ReadSpec(NestedStreamContext context, CmxEllipseSpec spec)
	{
		spec.CenterX = context.GetActiveWriter().bivk();
		spec.CenterY = context.GetActiveWriter().bivk();
		spec.DiameterX = context.GetActiveWriter().bivk();
		spec.DiameterY = context.GetActiveWriter().bivk();
		spec.Angle1 = context.GetActiveWriter().bivi();
		spec.Angle2 = context.GetActiveWriter().bivi();
		spec.Rotation = context.GetActiveWriter().bivi();
		spec.Pie = context.GetActiveWriter().ReadByte() != 0;
	}
}
