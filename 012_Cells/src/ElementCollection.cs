/*
 * Holds a list of Element objects and writes them out as one nested block. FromItems returns the
 * shared Empty instance instead of a new one when the source reports fewer than one item.
 */
using System.Diagnostics;
using System.IO;

internal partial class ElementCollection : ElementListBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly ElementCollection Empty = new ElementCollection();

	public ElementCollection(params Element[] a)
		: base(a)
	{
		myd();
	}

	/// <summary>
	/// myd runs only when b is true, whereas the public constructor always runs it.
	/// </summary>
	internal ElementCollection(ItemSource a, bool b)
		: base(a)
	{
		if (b)
		{
			myd();
		}
	}

	public static ElementCollection FromItems(ItemSource a)
	{
		if (a.lmh() >= 1)
		{
			return new ElementCollection(a);
		}
		return Empty;
	}

	internal static ElementCollection FromItems(ItemSource a, bool b)
	{
		if (a.lmh() >= 1)
		{
			return new ElementCollection(a, b);
		}
		return Empty;
	}

	/// <summary>
	/// Each element goes through a separate writer over an in-memory stream. Constants2.bzcm is
	/// then applied to that writer, and the whole buffer is passed to a with code 49.
	/// </summary>
	internal override void SerializeInto(PackageWriter2 a)
	{
		MemoryStream memoryStream = new MemoryStream();
		PackageWriter2 writer = new PackageWriter2(memoryStream);
		foreach (Element item in this)
		{
			writer.amfj(item);
		}
		Constants2.bzcm(writer);
		byte[] array = memoryStream.ToArray();
		a.amfh(49, array);
	}
}
