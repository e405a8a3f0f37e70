using System;
using System.Collections.Generic;

internal static class TagListHelper {

	/// <summary>
	/// Determines if Exif is private tag
	/// </summary>
	/// <param name="tag">Tag to check</param>
	/// <returns>true if tag belongs to private Exif ifd</returns>
	public static Boolean IsKnownTag(Int16 tag) {
	// Tags 2000 through 2997 and tag 2999 match, but 2998 does not.
	return ((tag >= 2000) && (tag <= 2997)) || (tag == 2999);
	}

	/// <summary>
	/// Determines if Exif is final last private tag
	/// </summary>
	/// <param name="tag">Tag to check</param>
	/// <returns>true if tag is leat tag in Exif ifd</returns>
	public static Boolean IsSpecialTag(Int16 tag) {
	return tag == 2999;
	}

	/// <summary>
	/// Converts TIFF tags to EXIF tags
	/// </summary>
	public static List<RawPacket> ConvertTags(IEnumerable<Packet> tags) {
	// null throws. An empty sequence yields an empty list.
	if (tags == null) {
		throw new ArgumentNullException(ResourceCache.Lookup(596811219));
}

	List<RawPacket> result = new List<RawPacket>();

	foreach (Packet tag in tags) {
		result.Add(PacketConverter.ToRawPacket(tag));
}

	return result;
	}

	/// <summary>
	/// Filters out private tags
	/// </summary>
	/// <param name="tags">Tags to filter</param>
	/// <returns>Filtered tags</returns>
	public static List<RawPacket> ConvertTags(IEnumerable<RawPacket> tags) {
	if (tags == null) {
		throw new ArgumentNullException(ResourceCache.Lookup(596811206));
}

	List<RawPacket> result = new List<RawPacket>();

	foreach (RawPacket tag in tags) {
	// Keeps only the tags IsKnownTag rejects, in their original order.
	if (!TagListHelper.IsKnownTag(tag.d())) {
		result.Add(tag);
		}
	}

	return result;
	}
}
