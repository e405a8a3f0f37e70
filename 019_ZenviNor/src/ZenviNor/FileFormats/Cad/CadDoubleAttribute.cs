/*
 * Copies a CAD code value, read as a double, into the container property this attribute is bound
 * to, taking a separate path when that property's type is nullable.
 */
namespace ZenviNor.FileFormats.Cad
{
	[System.Runtime.InteropServices.ComVisibleAttribute((bool)(false))]
	public class CadDoubleAttribute : ZenviNor.FileFormats.Cad.CadSingleValueProperty
	{
		public CadDoubleAttribute(CadEntityAttribute attribute, CadConsts.CadParameterType parameterType, string subClassName)
		    : base(attribute, parameterType, subClassName)
		{
		}

		internal override void UpdateObjectContainer(ZenviNor.FileFormats.Cad.CadObjects.ICadObjectContainer container, ZenviNor.FileFormats.Cad.CadCodeValue codeValue)
		{
			// GetUnderlyingType returns non-null only for Nullable<T> types, so a double? property
			// takes this branch and a plain double property gets the value directly below.
			if (System.Nullable.GetUnderlyingType(this.PropertyInfo.PropertyType) != null)
			{
				ZenviNor.FileFormats.Cad.CadCodeValue cadCodeValue = codeValue;
				this.PropertyInfo.SetValue(container, (object)new System.Nullable<double>(cadCodeValue.GetDoubleValue()), null);
				return;
			}
			this.PropertyInfo.SetValue(container, (object)codeValue.GetDoubleValue(), null);
		}
	}
}
