/// <summary>
/// Scene node with a settable origin and a fixed name; it passes itself to a visitor's VisitBnf
/// only while IsDisplayed is true, and IsHiddenFromOutline tests the name against a decoded prefix.
/// </summary>
[System.Serializable]
internal sealed class OutlineAnchor : SceneNode
{
	private System.Drawing.PointF origin = System.Drawing.PointF.Empty;

	private readonly string name;

	public System.Drawing.PointF Origin
	{
		get
		{
			return origin;
		}
		set
		{
			origin = value;
		}
	}

	public string Name
	{
		get
		{
			return name;
		}
	}

	public bool IsHiddenFromOutline => name.StartsWith(StringDecoder.DecodeString(312832368));

	public OutlineAnchor(System.Drawing.PointF origin, string name)
	{
		this.origin = origin;
		this.name = name;
	}

	public override void __nd0648ff5de115ffec6462e08(ElementVisitor visitor)
	{
		if (IsDisplayed())
		{
			visitor.VisitBnf(this);
		}
	}
}
