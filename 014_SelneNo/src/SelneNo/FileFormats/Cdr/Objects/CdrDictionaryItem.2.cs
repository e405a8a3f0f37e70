/*
 * Base for objects carrying an integer Id, such as fills, fonts and arrows.
 */
using SelneNo.FileFormats.Cdr.Enum;
namespace SelneNo.FileFormats.Cdr.Objects;

[Configuration(FormatKind.Binary)]
public class CdrDictionaryItem : CdrObject
{
	private int id;

	[Serialized]
	public int Id
	{
		get
		{
			return id;
		}
		set
		{
			id = value;
		}
	}
}
