/*
 * Holds an entity attribute value as a byte array in the base class's local value; ReadFrom stores
 * the reader's current value there, and GetBytes and ReadValue return it.
 */
using System.Text;
using System;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

namespace SelneNo.FileFormats.Cad.FileFormats.Dxf.Entities
{
    internal sealed class CadBinaryEntityField : AttributeValueBase<byte[]>
    {
        /// <summary>
        /// Sets only the attribute, so no EntityContext reaches the base constructor.
        /// </summary>
        public CadBinaryEntityField(CadEntityAttribute attribute)
        {
            this.Attribute = attribute;
        }

        public CadBinaryEntityField(CadEntityAttribute attribute, EntityContext data) : base(attribute, data)
        {
        }

        public byte[] GetBytes()
        {
            return this.LocalValue();
        }

        public void SetBytes(byte[] value)
        {
            this.LocalValue(value);
        }
        
        public override void ReadFrom(EntityReader reader)
        {
            // The reader's value becomes the field's bytes unchanged.
            this.SetBytes(reader.Value());
        }

        internal override object ReadValue()
        {
            return this.GetBytes();
        }
    }
}
