/*
 * Writes a parsed boolean onto the mapped property of a CAD object container, choosing how to box
 * the value by whether that property is declared as a nullable bool.
 */
namespace ZenviNor.FileFormats.Cad
{
    using System;
    using ZenviNor.FileFormats.Cad.CadObjects;

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
	 

    public class CadBoolAttribute : CadSingleValueProperty
    {
        public CadBoolAttribute(CadEntityAttribute attribute, CadConsts.CadParameterType parameterType, string subClassName)
            : base(attribute, parameterType, subClassName)
        {
        }

        internal override void UpdateObjectContainer(ICadObjectContainer container, CadCodeValue codeValue)
        {
            // GetUnderlyingType returns null for a plain bool, so only a bool? property takes the
            // branch below.
            bool isNullable = Nullable.GetUnderlyingType(PropertyInfo.PropertyType) != null;
            if (isNullable)
            { 
                PropertyInfo.SetValue(container, new bool?(codeValue.GetBoolValue()), null);
                return;
            }

            PropertyInfo.SetValue(container, codeValue.GetBoolValue(), null);
        }
    }
}
