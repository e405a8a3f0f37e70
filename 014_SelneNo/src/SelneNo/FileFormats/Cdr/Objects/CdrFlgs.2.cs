/*
 * Holds one integer Value; this.value tells the field apart from the setter's value parameter.
 */
namespace SelneNo.FileFormats.Cdr.Objects;

[Configuration(FormatKind.Binary)]
public class CdrFlgs : CdrObject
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
			this.value = value;
		}
	}
}
