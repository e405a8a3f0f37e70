/*
 * A dictionary that adds a single string, HardPointer, mapped to group code 340 under the
 * AcDbDictionaryWithDefault subclass name. It reports DICTIONARYWDFLT as its object type and calls
 * the visitor's overload for this class.
 */
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

namespace ZenviNor.FileFormats.Cad.CadObjects.Dictionary
{
	[global::System.Runtime.InteropServices.ComVisible(false)]
	public class CadDictionaryWithDefault : CadDictionaryBase
	{
		private string hardPointer;

		[CadString(CadEntityAttribute.Cad340, CadParameterType.MustHave, "AcDbDictionaryWithDefault")]
		public string HardPointer
		{
			get
			{
				return hardPointer;
			}
			set
			{
				hardPointer = value;
			}
		}

		public CadDictionaryWithDefault()
		{
			fokl(CadObjectTypeName.ACDBDICTIONARYWDFLT);
		}

		internal override AcDbObjectType GetObjectType()
		{
			return AcDbObjectType.DICTIONARYWDFLT;
		}

		/// <summary>
		/// Double dispatch: the overload of Visit is picked by this concrete type.
		/// </summary>
		internal override void Accept(ICadEntityVisitor output)
		{
			output.Visit(this);
		}
	}
}
