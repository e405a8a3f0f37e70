using System;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;

namespace ZenviNor.FileFormats.Cad
{
    /// <summary>
    /// The DXF attribute class that stores integer value.
    /// </summary>
    [ComVisible(false)]
    public class DxfIntAttribute : DxfSingleValueProperty
    {
        /// <summary>Initializes a new instance of the <see cref="DxfIntAttribute" /> class.</summary>
        /// <param name="attribute">The cad entity attribute.</param>
        /// <param name="parameterType">Type of the parameter.</param>
        /// <param name="subClassName">Name of the subclass.</param>
        public DxfIntAttribute(CadEntityAttribute attribute, CadParameterType parameterType, string subClassName) : base(attribute, parameterType, subClassName)
        {
        }

        /// <summary>Sets the value to the specified codevalue object.</summary>
        /// <param name="owner">The owner.</param>
        /// <param name="value">The cad code value.</param>
        internal override void Set(CadObjectBase owner, CadCodeValue value)
        {
            // Only an int? property has an underlying type here; a plain int property falls to the
            // else branch, and any other property type makes SetValue throw.
            if (Nullable.GetUnderlyingType(PropertyInfo.PropertyType) != null)
            {
                // Wrapping the parsed number as int? gives an int? property a matching value; the
                // owner must be a non-null instance declaring this property.
                int? a = value.GetIntValue();
                PropertyInfo.SetValue(owner, a);
            }
            else
            {
                // A plain int property takes the parsed value unchanged.
                PropertyInfo.SetValue(owner, value.GetIntValue());
            }
        }
    }
}
