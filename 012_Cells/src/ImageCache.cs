using System.Text;

internal sealed class ImageCache : Node
{
	private int level = 5;
	private IItemList items = new ItemCollection();

	public ImageCache(IItemList list, ICopyable source) : base(list)
	{
		adjc(source);
	}

	public static ImageCache FromNode(Node node)
	{
		ImageCache result = new ImageCache(node.adji(), new ValueObjectBase(node.adjj()));
		result.CopyFrom(node);
		return result;
	}

	public int Level()
	{
		return level;
	}

	public void Level(int value)
	{
		if (value < -1)
		{
			throw new ValueOutOfRangeException(StringTable.buhs(-1669983859));
		}
		level = value;
	}

	public IItemList Items()
	{
		return new ItemCollection(items);
	}

	public void Items(IItemList value)
	{
		if (value == null)
		{
			items = new ItemCollection();
		}
		else
		{
			items = new ItemCollection(value);
		}
	}

	protected override void CopyFrom(Node node)
	{
		base.CopyFrom(node);
		if (node is ImageCache)
		{
			ImageCache other = (ImageCache)node;
			level = other.level;
			items = new ItemCollection(other.items);
		}
	}

	public override object Clone()
	{
		ImageCache copy = new ImageCache(adji(), adjj());
		copy.CopyFrom(this);
		return copy;
	}

	public override string ToString()
	{
		string text = Constants2.bzcl;
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(StringTable.buhs(-1669983796) + text);
		stringBuilder.Append(base.ToString());
		stringBuilder.Append(StringTable.buhs(-1669983766));
		stringBuilder.Append(Level());
		stringBuilder.Append(text + StringTable.buhs(-1669523616) + text);
		return stringBuilder.ToString();
	}
}
