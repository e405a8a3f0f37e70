/*
 * Holds an owner transform and an array of keys, and gives typed views of the first two array
 * slots. It also defines value-based equality, hashing, a summed kind and a text form over both
 * fields. Equals and GetHashCode both read owner and items, so a field added to one must be added
 * to the other.
 */
using System.Text;

internal sealed class Composite2 : ChangeNotifier3
{
	private AffineTransform3 owner;

	private FloatArrayKey[] items;

	public AffineTransform3 GetOwner()
	{
		return owner;
	}

	public void SetOwner(AffineTransform3 value)
	{
		owner = value;
	}

	public FloatArrayKey[] GetItems()
	{
		return items;
	}

	public void SetItems(FloatArrayKey[] value)
	{
		items = value;
	}

	public RecordSet2 FirstNode()
	{
		if (items == null)
		{
			return null;
		}
		// A null array gives null, but an empty array throws, and so does a slot 0 holding a type
		// other than RecordSet2.
		return (RecordSet2)GetItems()[0];
	}

	public SingleArrayHolder SecondItem()
	{
		if (items == null)
		{
			return null;
		}
		// Needs at least two items; the cast throws if slot 1 holds another type.
		return (SingleArrayHolder)GetItems()[1];
	}

	public SingleArrayHolder FirstItem()
	{
		if (items == null)
		{
			return null;
		}
		return (SingleArrayHolder)GetItems()[0];
	}

	private bool EqualsCore(Composite2 other)
	{
		if (!object.Equals(owner, other.owner))
		{
			return false;
		}
		return TextLayout2.ArraysEqual<FloatArrayKey>(items, other.items);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (ReferenceEquals(this, obj))
		{
			return true;
		}
		return obj is Composite2 && EqualsCore((Composite2)obj);
	}

	public override int GetHashCode()
	{
		int ownerHash = owner != null ? owner.GetHashCode() : 0;
		// This hashes the array contents, matching the element-wise comparison in EqualsCore.
		int itemsHash = ArrayHelper.GetArrayHashCode(items);
		// Multiplying by the prime 397 before the XOR stops equal owner and items hashes from
		// cancelling to zero.
		return (ownerHash * 397) ^ itemsHash;
	}

	internal override int GetKind()
	{
		// Sums the kinds of the owner and of each non-null item; with both fields null the result
		// is 0.
		int result = 0;
		if (owner != null)
		{
			result += owner.GetKind();
		}
		if (items != null)
		{
			foreach (FloatArrayKey item in GetItems())
			{
				if (item != null)
				{
					result += item.GetKind();
				}
			}
		}
		return result;
	}

	public override string ToString()
	{
		StringBuilder builder = new StringBuilder();
		if (items != null)
		{
			foreach (FloatArrayKey item in GetItems())
			{
				// A null item contributes an empty string, tolerating nulls like GetKind.
				builder.Append(item + ResourceStrings2.GetString(-923333588));
			}
		}
		return string.Format(ResourceStrings2.GetString(-923730350), owner, builder);
	}
}
