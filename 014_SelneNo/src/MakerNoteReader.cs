/*
 * Base for maker note readers that index the given TIFF data types by Id once, so subclasses can
 * fetch tags by number through TryGetDataType while building their notes.
 */
using System.Collections.Generic;
using SelneNo.Exif;
using SelneNo.FileFormats.Tiff;

internal abstract class MakerNoteReader
{
	protected readonly Dictionary<ushort, TiffDataType> tiffTags;

	public abstract MakerNote[] GetMakerNotes();

	protected MakerNoteReader(TiffDataType[] dataTypes)
	{
		tiffTags = ToDictionary(dataTypes);
	}

	protected bool TryGetDataType<T>(ushort tagId, out T tag) where T : TiffDataType
	{
		TiffDataType value;
		if (tiffTags.TryGetValue(tagId, out value))
		{
			// The cast to T throws InvalidCastException if the tag with this id is of a different
			// TiffDataType subtype.
			tag = (T)value;
			return true;
		}
		tag = null;
		return false;
	}

	private static Dictionary<ushort, TiffDataType> ToDictionary(TiffDataType[] dataTypes)
	{
		Dictionary<ushort, TiffDataType> dictionary = new Dictionary<ushort, TiffDataType>();
		foreach (TiffDataType dataType in dataTypes)
		{
			// The indexer overwrites existing entries, so among duplicate ids the last one in the
			// array wins.
			dictionary[dataType.Id] = dataType;
		}
		return dictionary;
	}
}
