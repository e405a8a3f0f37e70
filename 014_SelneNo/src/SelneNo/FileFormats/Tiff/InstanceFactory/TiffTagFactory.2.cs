/*
 * Maps TIFF field data-type codes to creator objects that build a TiffDataType for a given tag id.
 * The table is filled once, in the static constructor, and afterwards it is only read.
 */
using System.Collections.Generic;

namespace SelneNo.FileFormats.Tiff.InstanceFactory
{
	public static class TiffTagFactory
	{
		private static readonly Dictionary<ushort, ITiffTagCreator> tagCreators;

		static TiffTagFactory()
		{
			// Codes 1 to 13 and 16 to 18 are registered. Codes 0, 14, 15 and anything above 18
			// have no creator.
			tagCreators = new Dictionary<ushort, ITiffTagCreator>();
			tagCreators[2] = new TiffAsciiTagCreator();
			tagCreators[1] = new TiffByteTypeCreator();
			tagCreators[12] = new DoubleTagCreator();
			tagCreators[11] = new TiffFloatTagCreator();
			tagCreators[4] = new TiffLongTagCreator();
			tagCreators[5] = new TiffRationalTagCreator();
			tagCreators[6] = new SByteTagCreator();
			tagCreators[3] = new TiffShortTagCreator();
			tagCreators[9] = new TiffSLongTagCreator();
			tagCreators[10] = new SRationalTagCreator();
			tagCreators[8] = new SignedShortTagCreator();
			tagCreators[7] = new TiffUndefinedTagCreator();
			tagCreators[13] = new TiffIfdTagCreator();
			tagCreators[16] = new TiffLong8TagCreator();
			tagCreators[17] = new SLong8TagCreator();
			tagCreators[18] = new TiffIfd8TagCreator();
		}

		/// <summary>
		/// A dataType of 14, for example, finds no entry and yields null, so callers must handle a
		/// null result.
		/// </summary>
		public static TiffDataType CreateInstance(ushort dataType, ushort tagId)
		{
			if (tagCreators.TryGetValue(dataType, out var value))
			{
				return value.CreateInstance(tagId);
			}
			return null;
		}
	}
}
