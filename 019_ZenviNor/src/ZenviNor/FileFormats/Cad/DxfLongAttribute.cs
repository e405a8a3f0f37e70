using System;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;

namespace ZenviNor.FileFormats.Cad
{
    /// <summary>
    /// The DXF attribute class that stores long value.
    /// </summary>
    [ComVisible(false)]
    public class DxfLongAttribute : DxfSingleValueProperty
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DxfLongAttribute"/> class.
        /// </summary>
        /// <param name="attribute">The cad entity attribute.</param>
        /// <param name="parameterType">Type of the parameter.</param>
        /// <param name="subClassName">Name of the subclass.</param>
        public DxfLongAttribute(CadEntityAttribute attribute, CadParameterType parameterType, string subClassName) : base(attribute, parameterType, subClassName)
        {
        }

        /// <summary>
        /// Sets the value to the specified codevalue object.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="value">The cad code value.</param>
        internal override void Set(CadObjectBase owner, CadCodeValue value)
        {
            // Nullable.GetUnderlyingType returns non-null only for Nullable<T>, so long?
            // properties come here and plain long properties go to the else branch.
            if (Nullable.GetUnderlyingType(PropertyInfo.PropertyType) != null)
            {
                // The parsed value is held as long? before assignment; a property of any type
                // other than long or long? makes SetValue throw an ArgumentException.
                long? a = value.GetLongValue();
                PropertyInfo.SetValue(owner, a);
            }
            else
            {
                // A plain long property receives the parsed value directly.
                PropertyInfo.SetValue(owner, value.GetLongValue());
            }
        }
    }
}
