using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff.PathResources;

/// <summary>
/// Provides methods for working with TIFF meta data.
/// </summary>
internal static class TiffTagHelpers
{
	/// <summary>
	/// Gets the tags.
	/// </summary>
	/// <param name="source">The source.</param>
	/// <param name="id">The id.</param>
	/// <returns>The list of data</returns>
	public static List<TiffDataType> GetTagsById(IEnumerable<TiffDataType> source, TiffTags id)
	{
		if (source == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312881166));
		}
		List<TiffDataType> list = new List<TiffDataType>();
		// Keeps source order and every duplicate; no match gives an empty list.
		foreach (TiffDataType item in source)
		{
			if (item.TagId == id)
			{
				list.Add(item);
			}
		}
		return list;
	}

	/// <summary>
	/// Reads the path resources from the specified data.
	/// </summary>
	/// <param name="data">The data.</param>
	/// <returns>The parsed resources.</returns>
	public static List<PathResource> ReadPathResources(TiffDataType data)
	{
		if (data == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312881176));
		}
		List<PathResource> list = new List<PathResource>();
		// A null Value yields no blocks and so an empty list. Blocks whose id is not a supported
		// path opcode are skipped.
		foreach (ResourceBlock item in GetValue(data))
		{
			if (PathResourceHelper.IsSupportedOpCode(item.GetResourceId()))
			{
				list.Add(PathResourceCodec.ToPathResource(item));
			}
		}
		return list;
	}

	/// <summary>
	/// Sets the path resources in tiff data values.
	/// </summary>
	/// <param name="data">The data.</param>
	/// <param name="paths">The paths.</param>
	/// <exception cref="T:System.ArgumentNullException">
	/// <paramref name="data" /> or <paramref name="paths" /> is <c>null</c>.
	/// </exception>
	public static void WritePathResources(TiffDataType data, IEnumerable<PathResource> paths)
	{
		if (data == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312881199));
		}
		if (paths == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312881186));
		}
		// Existing blocks pass through FilterPathResources first. The new paths are appended after
		// the ones it keeps, so kept blocks come before new paths.
		List<ResourceBlock> list = GetValue(data);
		list = PathResourceHelper.FilterPathResources(list);
		list.AddRange(PathResourceHelper.ConvertPathResources(paths));
		// Value is replaced by the serialized list, even when it was null before.
		data.Value = RecordSerializer2.SerializeAll(list);
	}

	/// <summary>
	/// Gets the single tag.
	/// </summary>
	/// <typeparam name="T">The type of the tag data.</typeparam>
	/// <param name="source">The source.</param>
	/// <param name="id">The id.</param>
	/// <returns><c>null</c> if there are no look for tag else returns the data with specified tag id.</returns>
	public static T FindTag<T>(IEnumerable<TiffDataType> source, TiffTags id) where T : TiffDataType
	{
		if (source == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312881209));
		}
		foreach (TiffDataType item in source)
		{
			// The first match wins; an item with the right id but another type is passed over.
			if (item is T && item.TagId == id)
			{
				return (T)item;
			}
		}
		return null;
	}

	private static List<ResourceBlock> GetValue(TiffDataType data)
	{
		if (data.Value != null)
		{
			// The cast throws InvalidCastException if Value holds anything other than a byte
			// array.
			return RecordSerializer2.Deserialize((byte[])data.Value);
		}
		return new List<ResourceBlock>();
	}
}
