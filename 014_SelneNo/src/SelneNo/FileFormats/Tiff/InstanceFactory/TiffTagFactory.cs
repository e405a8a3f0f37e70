using System.Collections.Generic;
using SelneNo.Exif;


namespace SelneNo.FileFormats.Tiff.InstanceFactory
{
	/// <summary>
	/// Tiff tag factory class.
	/// </summary>
	public static class TiffTagFactory
	{
		/// <summary>
		/// The tag creators
		/// </summary>
		private static readonly Dictionary<ushort, ITiffTagCreator> TagCreators;

		/// <summary>
		/// Keys are TIFF field type codes. 13 is the IFD offset type and 16 to 18 are the 64-bit
		/// BigTIFF types. Codes 14 and 15 are not registered.
		/// </summary>
		static TiffTagFactory()
		{
			TagCreators = new Dictionary<ushort, ITiffTagCreator>();
			TagCreators[2] = new AsciiTagCreator();
			TagCreators[1] = new ByteTagCreator();
			TagCreators[12] = new DoubleTagCreator();
			TagCreators[11] = new FloatTagCreator();
			TagCreators[4] = new LongTagCreator();
			TagCreators[5] = new RationalTagCreator();
			TagCreators[6] = new SByteTagCreator();
			TagCreators[3] = new ShortTagCreator();
			TagCreators[9] = new SLongTagCreator();
			TagCreators[10] = new SRationalTagCreator();
			TagCreators[8] = new SShortTagCreator();
			TagCreators[7] = new UndefinedTagCreator();
			TagCreators[13] = new IfdTagCreator();
			TagCreators[16] = new Long8TagCreator();
			TagCreators[17] = new SLong8TagCreator();
			TagCreators[18] = new Ifd8TagCreator();
		}

		/// <summary>
		/// Creates the tag instance for the given data type.
		/// </summary>
		/// <param name="dataType">The data type.</param>
		/// <param name="tagId">The tag identifier.</param>
		/// <returns>The created tag, or null if the data type is unknown.</returns>
		public static TiffDataType CreateInstance(ushort dataType, ushort tagId)
		{
			// Unknown type codes, such as 0, 14 or anything above 18, give null instead of
			// throwing, so callers must check the result.
			return (!TiffTagFactory.TagCreators.TryGetValue(dataType, out var tagCreator)) ? null :
			tagCreator.CreateInstance(tagId);
		}
	}
}
