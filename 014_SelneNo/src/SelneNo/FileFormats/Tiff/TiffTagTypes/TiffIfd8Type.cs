/*
 * Tag type that reuses the 64-bit long layout but reports itself as IFD8.
 */
using SelneNo.FileFormats.Tiff.Enums;

namespace SelneNo.FileFormats.Tiff.TiffTagTypes
{
	public class TiffIfd8Type : TiffLong8Type
	{
		public override TiffDataTypes TagType
		{
			get
			{
				return TiffDataTypes.IFD8;
			}
		}
	}
}
