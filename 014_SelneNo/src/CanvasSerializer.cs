/// <summary>
/// Serializes ShapeGroup2 nodes in both directions. IsApplicable accepts only ShapeGroup2.
/// WriteElement emits the render transform, clip, the value from __n492edad64b08d0f47f83efdd and
/// the outline, each only when non-null. CreateElement rebuilds a group by looking up the same
/// string ids for transform, clip and link, plus the ElementHelper counterpart for the outline.
/// </summary>
internal sealed class CanvasSerializer : ElementWriter2
{
	[System.Runtime.CompilerServices.SpecialName]
	protected override string __n0f27a22bbffcad1f005223ae()
	{
		return StringDecoder.DecodeString(312808288);
	}

	public override bool IsApplicable(SceneNode node)
	{
		return (object)node is ShapeGroup2;
	}

	protected override void WriteElement(SceneNode node, LazyPackageReader reader)
	{
		// group stays null unless node is a ShapeGroup2, so the property reads below depend on
		// callers having checked IsApplicable first.
		ShapeGroup2 group = default(ShapeGroup2);
		ShapeGroup2 candidate = (object)node as ShapeGroup2;
		if ((object)candidate != null)
		{
			group = candidate;
		}
		if (group.RenderTransform != null)
		{
			reader.GetLazyReader().cnto(StringDecoder.DecodeString(312808309), group.RenderTransform);
		}
		if (group.Clip != null)
		{
			reader.GetLazyReader().cntm(StringDecoder.DecodeString(312513267), (SceneNode)(object)group.Clip);
		}
		if (group.__n492edad64b08d0f47f83efdd() != null)
		{
			reader.GetLazyReader().cntm(StringDecoder.DecodeString(312513158), group.__n492edad64b08d0f47f83efdd());
		}
		if (group.GetOutline() != null)
		{
			ElementHelper.atne(reader, group.GetOutline());
		}
	}

	protected override SceneNode CreateElement(ConfigReader config)
	{
		// Each part is set only when config holds its entry, so a missing key leaves that part of
		// the new group at its default.
		ShapeGroup2 group = new ShapeGroup2();
		TransformMatrix value;
		if (config.TryGetMatrix(StringDecoder.DecodeString(312808309), out value))
		{
			group.SetRenderTransform(value);
		}
		CompositeShape value2;
		if (config.TryGetImage(StringDecoder.DecodeString(312513267), out value2))
		{
			group.SetClip(value2);
		}
		Hyperlink2 value3;
		if (config.TryGetBrush(StringDecoder.DecodeString(312513158), out value3))
		{
			group.SetHyperlink(value3);
		}
		ContainerNode2 value4 = ElementHelper.atnh(config);
		if (value4 != null)
		{
			group.__n6d5810891cb27f85ddec0206(value4);
		}
		return group;
	}
}
