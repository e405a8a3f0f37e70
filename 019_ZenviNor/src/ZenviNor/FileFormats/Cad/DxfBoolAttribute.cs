using System;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;

namespace ZenviNor.FileFormats.Cad
{
    /// <summary>
    /// The DXF attribute that stores bool value.
    /// </summary>
    [ComVisible(false)]
    public class DxfBoolAttribute : DxfSingleValueProperty
    {
        /// <summary>Initializes a new instance of the <see cref="DxfBoolAttribute" /> class.</summary>
        /// <param name="attribute">The cad entity attribute.</param>
        /// <param name="parameterType">Type of the parameter.</param>
        /// <param name="subClassName">Name of the subclass.</param>
        public DxfBoolAttribute(CadEntityAttribute attribute, CadParameterType parameterType, string subClassName) : base(attribute, parameterType, subClassName)
        {

        }

        /// <summary>Sets the value to the specified codevalue object.</summary>
        /// <param name="owner">The owner.</param>
        /// <param name="value">The cad code value.</param>
        internal override void Set(CadObjectBase owner, CadCodeValue value)
        {
            // Only a Nullable<T> property type has an underlying type, so this test picks out
            // properties declared as bool? and leaves plain bool properties to the else branch.
            if (Nullable.GetUnderlyingType(PropertyInfo.PropertyType) != null)
            {
                // The parsed value goes into the optional form, so a bool? property receives a
                // bool? value; SetValue throws if the property type matches neither bool nor
                // bool?.
                bool? a = value.GetBoolValue();
                PropertyInfo.SetValue(owner, a);
            }
            else
            {
                // A plain bool property takes the parsed value directly.
                PropertyInfo.SetValue(owner, value.GetBoolValue());
            }
        }
    }
}
