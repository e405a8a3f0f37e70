/*
 * Dictionary item wrapping a raw byte array exposed as Data.
 */
namespace SelneNo.FileFormats.Cdr.Objects
{
	[Configuration(FormatKind.Serializable)]
	public class CdrVectorPattern : CdrDictionaryItem
	{
		private byte[] data;

		[Serialized]
		public byte[] Data
		{
			get
			{
				return data;
			}
			set
			{
				data = value;
			}
		}

		/// <summary>
		/// Drops the reference to the byte array, so Data reads null afterwards.
		/// </summary>
		protected override void ReleaseManagedResources()
		{
			Data = null;
		}
	}
}
