/*
 * Holds mPa items keyed by the string returned from c(), and ToString joins all items with "; ".
 */
using System.Text;
using ZenbeMex;

internal sealed class NamedItemMap
{
	internal NamedItemMap(params mPa[] items)
	{
		foreach (mPa item in items)
		{
			// An item whose key already exists replaces the earlier one, in the constructor and in
			// Add alike.
			this.items[item.c()] = item;
		}
	}

	internal void Add(mPa item)
	{
		this.items[item.c()] = item;
	}

	internal mPa Get(string name)
	{
		return this.items[name];
	}

	public override string ToString()
	{
		StringBuilder sb = new StringBuilder();
		foreach (mPa item in this.items.H())
		{
			if (sb.Length > 0)
			{
				sb.Append("; ");
			}
			sb.Append(item);
		}
		return sb.ToString();
	}

	private readonly Jf<mPa> items = new Jf<mPa>();
}
