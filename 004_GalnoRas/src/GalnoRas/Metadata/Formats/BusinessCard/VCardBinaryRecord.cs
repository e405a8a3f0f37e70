using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.BusinessCard
{
    /// <summary>
    /// Represents vCard metadata binary record.
    /// </summary>
    [ComVisible(false)]
    public class VCardBinaryRecord : VCardRecord, IValueRecord<byte[]>
    {
        /// <summary>
        /// The bytes are stored under TypeName, which is the key Value reads with ToArray.
        /// </summary>
        internal VCardBinaryRecord(string name, byte[] value) : base(name)
        {
            SetValue(value);
        }

        /// <summary>
        /// Gets the content type.
        /// </summary>
        /// <value>
        /// The content type.
        /// </value>
        public override VCardContentType ContentType
        {
            get
            {
                // Always Binary, whatever the record name.
                return VCardContentType.Binary;
            }
        }

        /// <summary>
        /// Gets the binary value associated with the specified record name.
        /// </summary>
        public byte[] Value
        {
            get
            {
                return GetValue(TypeName).ToArray<byte>();
            }
        }

        private void SetValue(byte[] value)
        {
            SetValue(TypeName, value);
        }
    }
}
