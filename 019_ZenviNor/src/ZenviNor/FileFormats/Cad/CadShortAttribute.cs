/*
 * Writes one CAD code value into a short-typed property of an object container by reflection,
 * through the PropertyInfo held by the base attribute; the base class registers its single entity
 * attribute.
 */
using System;
using ZenviNor.FileFormats.Cad.CadObjects;
namespace ZenviNor.FileFormats.Cad
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CadShortAttribute : CadSingleValueProperty
    {
        public CadShortAttribute(CadEntityAttribute attribute, CadConsts.CadParameterType parameterType, string subClassName)
            : base(attribute, parameterType, subClassName)
        {
        }

        internal override void UpdateObjectContainer(ICadObjectContainer container, CadCodeValue codeValue)
        {
            // Nullable<short> properties get the value wrapped first, while a plain short property
            // is set directly.
            if (Nullable.GetUnderlyingType(this.PropertyInfo.PropertyType) != null)
            {
                this.PropertyInfo.SetValue(container, new short?(codeValue.GetShortValue()), null);
            }
            else
            {
                this.PropertyInfo.SetValue(container, codeValue.GetShortValue(), null);
            }
        }
    }
}
