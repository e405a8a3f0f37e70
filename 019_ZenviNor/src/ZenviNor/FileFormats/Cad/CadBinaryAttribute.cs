/*
 * Copies the binary payload of a parsed code/value pair onto the mapped property of a CAD object
 * container, using the PropertyInfo inherited from the single-value base class.
 */
namespace ZenviNor.FileFormats.Cad
{
    using ZenviNor.FileFormats.Cad.CadObjects;

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class CadBinaryAttribute : CadSingleValueProperty
    {
        public CadBinaryAttribute(CadEntityAttribute attribute, CadConsts.CadParameterType parameterType, string subClassName)
            : base(attribute, parameterType, subClassName)
        {
        }

        /// <summary>
        /// Shared zero-length byte array.
        /// </summary>
        internal static readonly byte[] EmptyBinaryData = new byte[0];

        internal override void UpdateObjectContainer(ICadObjectContainer container, CadCodeValue codeValue)
        {
            PropertyInfo.SetValue(container, codeValue.GetBinaryData(), null);
        }
    }
}
