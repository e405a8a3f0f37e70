/*
 * Writes a parsed 64-bit value into the property this attribute is bound to on an object
 * container, through reflection, wrapping it as long? when the property's type is a Nullable type.
 */
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Cad
{
	[ComVisible(false)]
	public class CadLongAttribute : CadSingleValueProperty
	{
		public CadLongAttribute(CadEntityAttribute attribute, CadConsts.CadParameterType parameterType, string subClassName)
			: base(attribute, parameterType, subClassName)
		{
		}

		internal override void UpdateObjectContainer(ZenviNor.FileFormats.Cad.CadObjects.ICadObjectContainer container, CadCodeValue codeValue)
		{
			// Nullable.GetUnderlyingType returns non-null only for Nullable<T> types, so this
			// picks the nullable branch.
			if (System.Nullable.GetUnderlyingType(this.PropertyInfo.PropertyType) != null)
			{
				this.PropertyInfo.SetValue(container, new long?(codeValue.GetLongValue()), null);
			}
			else
			{
				this.PropertyInfo.SetValue(container, codeValue.GetLongValue(), null);
			}
		}
	}
}
