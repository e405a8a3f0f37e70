/// <summary>
/// Layout block of kind 5 that recolours and optionally registers a drawing shape. Update does
/// nothing when options.Verbose() is true. Otherwise it runs a ContentPass and stops if no shape
/// exists. It then sets a solid fill coloured from elmg().dswa(). When enabled, it first remaps the
/// shape's points if the layout allows empty, and then adds the shape to the layout.
/// RemapFieldCodes passes every point of each PathShape3, and all four points of each
/// BezierSegment2, through TextGeometryHelper.cyfh. Other geometry types are left as they are.
/// </summary>
internal sealed class ListFormatUpdater : BlockBase
{
	public ListFormatUpdater(BlockSource source, IStringSet options, bool enabled = true) : base((LayoutKind)5, source, 0)
	{
		this.options = options;
		this.SetEnabled(enabled);
	}

	internal bool IsEnabled()
	{
		return this.enabled;
	}

	internal void SetEnabled(bool value)
	{
		this.enabled = value;
	}

	internal static void RemapFieldCodes(DrawingShape shape, PageLayout2 layout)
	{
		for (int i = 0; i < shape.dbye().aehc(); i++)
		{
			PathFigure figure = shape.dbye().aeha()[i];
			for (int j = 0; j < figure.copj(); j++)
			{
				Geometry geometry = figure.copk()[j];
				PathShape3 pathShape = geometry as PathShape3;
				if (pathShape != null)
				{
					for (int k = 0; k < pathShape.dwdj().dmcv(); k++)
					{
						pathShape.dwdj()[k] = TextGeometryHelper.cyfh(layout, pathShape.dwdj()[k]);
					}
				}
				else
				{
					BezierSegment2 bezier = geometry as BezierSegment2;
					if (bezier == null)
					{
						continue;
					}
					bezier.eetv(TextGeometryHelper.cyfh(layout, bezier.eetv()));
					bezier.eetx(TextGeometryHelper.cyfh(layout, bezier.eetx()));
					bezier.eetz(TextGeometryHelper.cyfh(layout, bezier.eetz()));
					bezier.eeua(TextGeometryHelper.cyfh(layout, bezier.eeua()));
				}
			}
		}
	}

	internal override void Update()
	{
		if (this.options.Verbose())
		{
			return;
		}
		new ContentPass(base.cqft(), false).Update();
		if (base.cqft().elmh() == null || base.cqft().elmh().cjbq() == null)
		{
			return;
		}
		ColorValue2 color = base.cqft().elmg().dswa();
		base.cqft().elmh().cjbq().dbyc(new SolidFill(color));
		if (this.IsEnabled())
		{
			if (base.cqft().elme().GetAllowEmpty())
			{
				ListFormatUpdater.RemapFieldCodes(base.cqft().elmh().cjbq(), base.cqft().elme());
			}
			base.cqft().elme().AddItem<DrawingShape>(base.cqft().elmh().cjbq());
		}
	}

	private readonly IStringSet options;

	private bool enabled;
}
