/*
 * Holds a byte-array value for a CAD entity attribute, reading and writing it through the base
 * members azrh and azri.
 */
namespace SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad
{
    internal sealed class BinaryEntityAttribute : EntityAttributeBase<byte[]>
    {
        /// <summary>
        /// Assigns the attribute to aihy directly rather than passing it to the base constructor.
        /// </summary>
        public BinaryEntityAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute attribute)
        {
            this.aihy = attribute;
        }

        public BinaryEntityAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute attribute, mb owner)
            : base(attribute, owner)
        {
        }

        public byte[] GetData()
        {
            return this.azrh();
        }

        public void SetData(byte[] data)
        {
            this.azri(data);
        }

        /// <summary>
        /// Replaces this attribute's data with the bytes returned by source.aqpl(), routed through
        /// SetData.
        /// </summary>
        public override void ApplyFrom(ghu source)
        {
            this.SetData(source.aqpl());
        }

        /// <summary>
        /// Returns GetData's array typed as object.
        /// </summary>
        internal override object ReadValue()
        {
            return this.GetData();
        }
    }
}
