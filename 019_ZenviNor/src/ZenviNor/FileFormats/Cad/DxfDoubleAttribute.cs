using System;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;

namespace ZenviNor.FileFormats.Cad
{
    /// <summary>
    /// The DXF attribute class that stores double value.
    /// </summary>
    [ComVisible(false)]
    public class DxfDoubleAttribute : DxfSingleValueProperty
    {
        /// <summary>Initializes a new instance of the <see cref="DxfDoubleAttribute" /> class.</summary>
        /// <param name="attribute">The cad entity attribute.</param>
        /// <param name="parameterType">Type of the parameter.</param>
        /// <param name="subClassName">Name of the subclass.</param>
        public DxfDoubleAttribute(CadEntityAttribute attribute, CadParameterType parameterType, string subClassName) : base(attribute, parameterType, subClassName)
        {
        }

        /// <summary>Sets the value to the specified codevalue object.</summary>
        /// <param name="owner">The owner.</param>
        /// <param name="value">The cad code value.</param>
        internal override void Set(CadObjectBase owner, CadCodeValue value)
        {
            // Nullable.GetUnderlyingType is non-null only for Nullable<T>, so double? properties
            // take this branch and plain double properties take the else branch.
            if (Nullable.GetUnderlyingType(PropertyInfo.PropertyType) != null)
            {
                // The parsed number goes into the optional form before assignment; SetValue throws
                // an ArgumentException if the property is neither double nor double?.
                double? a = value.GetDoubleValue();
                PropertyInfo.SetValue(owner, a);
            }
            else
            {
                // A plain double property receives the parsed value directly.
                PropertyInfo.SetValue(owner, value.GetDoubleValue());
            }
        }
    }
}
