/*
 * Dictionary item carrying a single int, Value, stored as given.
 */
namespace SelneNo.FileFormats.Cdr.Objects
{
	[Configuration(FormatKind.Serializable)]
	public class CdrSpnd : CdrDictionaryItem
	{
		private int value;

		[Serialized]
		public int Value
		{
			get
			{
				return this.value;
			}
			set
			{
				// The "this." is needed because the setter's implicit parameter has the same name
				// as the field, so a bare "value = value" would leave the field unchanged.
				this.value = value;
			}
		}
	}
}
