/*
 * Equality comparer for image frames whose hash is the length of frame.amqm(), so frames with
 * equal lengths share a hash.
 */
using System.Collections.Generic;

internal sealed partial class LengthKeyComparer : IEqualityComparer<ImageFrame>
{
	public LengthKeyComparer()
	{
	}

	public int GetHashCode(ImageFrame frame)
	{
		return frame.amqm().Length;
	}
}
