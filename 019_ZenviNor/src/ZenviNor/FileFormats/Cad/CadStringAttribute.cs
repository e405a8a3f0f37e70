/*
 * Writes a CAD code value's string into the container's bound property by reflection; the base
 * class registers its single entity attribute.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
namespace ZenviNor.FileFormats.Cad
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CadStringAttribute : CadSingleValueProperty
    {
        public CadStringAttribute(CadEntityAttribute attribute, CadConsts.CadParameterType parameterType, string subClassName)
            : base(attribute, parameterType, subClassName)
        {
        }

        internal override void UpdateObjectContainer(ICadObjectContainer container, CadCodeValue codeValue)
        {
            this.PropertyInfo.SetValue(container, codeValue.GetStringValue(), null);
        }
    }
}
