using System;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;

namespace ZenviNor.FileFormats.Cad
{
    /// <summary>
    /// The DXF attribute class that stores short value.
    /// </summary>
    [ComVisible(false)]
    public class DxfShortAttribute : DxfSingleValueProperty
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DxfShortAttribute"/> class.
        /// </summary>
        /// <param name="attribute">The cad entity attribute.</param>
        /// <param name="parameterType">Type of the parameter.</param>
        /// <param name="subClassName">Name of the subclass.</param>
        public DxfShortAttribute(CadEntityAttribute attribute, CadParameterType parameterType, string subClassName) : base(attribute, parameterType, subClassName)
        {

        }

        /// <summary>
        /// Sets the value to the specified codevalue object.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="value">The cad code value.</param>
        internal override void Set(CadObjectBase owner, CadCodeValue value)
        {
            // Only a short? property has an underlying type, so this branch serves optional
            // properties and the else branch serves plain short properties.
            if (Nullable.GetUnderlyingType(PropertyInfo.PropertyType) != null)
            {
                // The parsed value is held as short? before assignment, matching the optional
                // property; SetValue throws if the property is neither short nor short?.
                short? a = value.GetShortValue();
                PropertyInfo.SetValue(owner, a);
            }
            else
            {
                // A plain short property takes the parsed value unchanged.
                PropertyInfo.SetValue(owner, value.GetShortValue());
            }
        }
    }
}
