/*
 * Fills a CmxRectangleSpec from the context's active writer. Write runs the bmtj step and then
 * reads the rectangle fields. WriteWithHeader runs only one of those two steps, chosen by the
 * section number. WriteWithTag reads nothing and passes the spec to the context's options instead.
 */
using SelneNo;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;

internal sealed class CmxRectangleSpecReader : CmxReaderBase, IRecordWriter<SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxRectangleSpec>
{
	public void Write(NestedStreamContext context, SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxRectangleSpec spec)
	{
		bmtj(context);
		ReadRectangle(context, spec);
	}

	public void WriteWithHeader(NestedStreamContext context, SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxRectangleSpec spec, byte section, int length)
	{
		// Section 1 and section 2 are the two halves of Write. Any other section value, and the
		// length argument, leave both the spec and the context untouched.
		switch (section)
		{
		case 1:
			bmtj(context);
			break;
		case 2:
			ReadRectangle(context, spec);
			break;
		}
	}

	public void WriteWithTag(NestedStreamContext context, SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxRectangleSpec spec, ushort tag)
	{
		context.GetOptions().ApplyRectangleSpec(spec);
	}

	private void ReadRectangle(NestedStreamContext context, SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxRectangleSpec spec)
	{
		// Fields are filled in this fixed order, from CenterX to Angle. The first five take their
		// values from bivk and Angle from bivi, so reordering these lines gives values to the
		// wrong fields.
		spec.CenterX = context.GetActiveWriter().bivk();
		spec.CenterY = context.GetActiveWriter().bivk();
		spec.Width = context.GetActiveWriter().bivk();
		spec.Height = context.GetActiveWriter().bivk();
		spec.Radius = context.GetActiveWriter().bivk();
		spec.Angle = context.GetActiveWriter().bivi();
	}
}
