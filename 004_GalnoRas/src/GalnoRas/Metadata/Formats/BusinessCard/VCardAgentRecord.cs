using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.BusinessCard
{
    /// <summary>
    /// Represents vCard metadata agent record.
    /// </summary>
    [ComVisible(false)]
    public class VCardAgentRecord : VCardRecord, IValueRecord<VCardCard>
    {
        /// <summary>
        /// The value is stored under TypeName, the same key that Value reads back.
        /// </summary>
        internal VCardAgentRecord(string name, VCardCard value) : base(name)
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
                // Always Agent, whatever the record name.
                return VCardContentType.Agent;
            }
        }

        /// <summary>
        /// Gets the value associated with the specified record name.
        /// </summary>
        /// <value>The value of the record with corresponding name.</value>
        public VCardCard Value
        {
            get
            {
                return GetValue(TypeName).ToClass<VCardCard>();
            }
        }

        /// <summary>
        /// This setter is private, so the card is fixed once the record is constructed.
        /// </summary>
        private void SetValue(VCardCard value)
        {
            SetValue(TypeName, value);
        }
    }
}
