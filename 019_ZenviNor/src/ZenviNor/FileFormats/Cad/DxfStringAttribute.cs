using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;

namespace ZenviNor.FileFormats.Cad
{
    /// <summary>
    /// The DXF attribute class that stores string value.
    /// </summary>
    [ComVisible(false)]
    public class DxfStringAttribute : DxfSingleValueProperty
    {
        /// <summary>Initializes a new instance of the <see cref="DxfStringAttribute" /> class.</summary>
        /// <param name="attribute">The cad entity attribute.</param>
        /// <param name="parameterType">Type of the parameter.</param>
        /// <param name="subClassName">Name of the subclass.</param>
        public DxfStringAttribute(CadEntityAttribute attribute, CadParameterType parameterType, string subClassName) : base(attribute, parameterType, subClassName)
        {

        }

        /// <summary>Sets the value to the specified codevalue object.</summary>
        /// <param name="owner">The owner.</param>
        /// <param name="value">The cad code value.</param>
        internal override void Set(CadObjectBase owner, CadCodeValue value)
        {
            // No optional form is needed here because string is a reference type and can already
            // hold null. SetValue still needs a non-null owner that declares this property, and it
            // throws if the property does not accept a string.
            PropertyInfo.SetValue(owner, value.GetStringValue());
        }
    }
}
