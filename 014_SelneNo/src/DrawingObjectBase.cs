/// <summary>
/// Base for drawing objects that carry a string handle and an XDataCollection; each instance starts
/// with its own fresh collection, which the setter can replace.
/// </summary>
[Tag]
internal abstract class DrawingObjectBase : DatabaseObject
{
	private string objectHandle;

	private XDataCollection xdataContainer;

	public DrawingObjectBase()
	{
		XdataContainer = new XDataCollection();
	}

	public string ObjectHandle
	{
		get
		{
			return objectHandle;
		}
		set
		{
			objectHandle = value;
		}
	}

	public XDataCollection XdataContainer
	{
		get
		{
			return xdataContainer;
		}
		set
		{
			xdataContainer = value;
		}
	}
}
