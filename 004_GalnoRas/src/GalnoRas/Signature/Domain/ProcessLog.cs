namespace GalnoRas.Signature.Domain
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using GalnoRas.Signature.Domain.Signatures.MetaInfo;

    /// <summary>
    /// Represents process result.
    /// </summary>
    [ComVisible(false)]
    public sealed class ProcessLog
    {
        /// <summary>
        /// Gets process date.
        /// </summary>
        /// <value>
        /// The date.
        /// </value>
        public DateTime Date { get; private set; }

        /// <summary>
        /// Gets process type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public ProcessType Type { get; private set; }

        /// <summary>
        /// Gets process message.
        /// </summary>
        /// <value>
        /// The message.
        /// </value>
        public string Message { get; private set; }

        /// <summary>
        /// Gets succeeded count.
        /// </summary>
        /// <value>
        /// The succeeded count.
        /// </value>
        public int Succeeded { get; private set; }

        /// <summary>
        /// Gets failed count.
        /// </summary>
        /// <value>
        /// The failed count.
        /// </value>
        public int Failed { get; private set; }

        /// <summary>
        /// Gets signatures.
        /// </summary>
        /// <value>
        /// The signatures.
        /// </value>
        public List<BaseSignature> Signatures { get; private set; }

        private int id;

        internal int GetId()
        {
            return id;
        }

        internal void SetId(int value)
        {
            id = value;
        }

        internal ProcessLog(ActionMetaInfo actionMetaInfo, IList<BaseSignature> signatures)
        {
            SetId(actionMetaInfo.Id);
            this.Date = actionMetaInfo.Date;
            this.Signatures = new List<BaseSignature>();
            Type = actionMetaInfo.Type;
            Succeeded = actionMetaInfo.Succeeded;
            Failed = actionMetaInfo.Failed;
            // Starts empty so that a Type other than Sign, Update and Delete keeps an empty
            // message and skips the formatting below.
            Message = string.Empty;
            switch (Type)
            {
                case ProcessType.Sign:
                    Message = "GALNORAS.SIGNATURE.ACTIONS.CREATE";
                    break;
                case ProcessType.Update:
                    Message = "GALNORAS.SIGNATURE.ACTIONS.UPDATE";
                    break;
                case ProcessType.Delete:
                    Message = "GALNORAS.SIGNATURE.ACTIONS.DELETE";
                    break;
            }
            // The resource key is formatted with the succeeded count as the first argument and the
            // failed count as the second.
            if (!string.IsNullOrEmpty(Message)) Message = Localizer2.GetFormattedString(Message, new object[] { Succeeded, Failed });

            // With no signature ids, the list stays empty rather than null.
            if (actionMetaInfo.Signatures == null || actionMetaInfo.Signatures.Length == 0) return;
            // Order follows the ids in the meta info. An item is added once per matching id, so a
            // repeated id adds it again. The passed list must not be null whenever ids are
            // present.
            foreach (var signature in actionMetaInfo.Signatures)
            {
                foreach (var item in signatures)
                {
                    if (item.SignatureId == signature)
                        Signatures.Add(item);
                }
            }
        }
    }
}
