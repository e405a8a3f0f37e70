/// <summary>
/// Curve factory view that hands depth-3 segment paths to the base class. It builds every other
/// depth as depth 2 from acfe().zip(), wrapping the result in mhn when acey() holds. CreateOffset
/// clones the view with new ids.
/// </summary>
internal class BufferView : CurveFactory
{

	public BufferView(int chId, NodeBase2 inst) : base(chId, inst)
	{
	}

	public BufferView(int chId, int groupId, NodeBase2 inst) : base(chId, groupId, inst)
	{
	}

	public BufferView(bool isGroup, int chId, NodeBase2 inst) : base(isGroup, chId, inst)
	{
	}

	public BufferView(bool isGroup, int chId, int groupId, NodeBase2 inst) : base(isGroup, chId, groupId, inst)
	{
	}

	internal BufferView(int chId, int groupId, int shapeId, NodeBase2 inst) : base(chId, groupId, shapeId, inst)
	{
	}

	internal override IFrameSink CreateSegmentPath(int containerDepth)
	{
		if (3 == containerDepth)
		{
			return base.CreateSegmentPath(containerDepth);
		}
		// Any depth other than 3 is treated as 2 from here on. Without acey(), the acfb() and
		// acfc() values go straight to achj. With it, they go to mhn, and achj gets only the
		// depth.
		containerDepth = 2;
		AsnObject source = this.acfe().zip();
		if (!this.acey())
		{
			return source.achj(containerDepth, this.acfb(), this.acfc());
		}
		return new mhn(this.acfb(), this.acfc(), source.achj(containerDepth));
	}

	internal override IFrameSink CreateSegmentPathAt(int containerDepth, int cellIndex, int markCount)
	{
		if (3 == containerDepth)
		{
			return base.CreateSegmentPathAt(containerDepth, cellIndex, markCount);
		}
		containerDepth = 2;
		AsnObject source = this.acfe().zip();
		if (!this.acey())
		{
			return source.achj(containerDepth, cellIndex, markCount);
		}
		return new mhn(cellIndex, markCount, source.achj(containerDepth));
	}

	internal override ArgumentList CreateTransformed(AsnObject visited)
	{
		return new vqy((NodeBase2)visited);
	}

	/// <summary>
	/// The current acet becomes the new view's first id, the given chId its second, and shapeId its
	/// third.
	/// </summary>
	internal override SourceStream CreateOffset(int chId, int shapeId)
	{
		return new BufferView(this.acet, chId, shapeId, this.acew);
	}
}
