/*
 * Groups a VER string with a list of signature metadata and a list of action records; unlike those
 * types, its properties carry no JsonProperty key names.
 */
using System.Collections.Generic;

namespace GalnoRas.Signature.Domain.Signatures.MetaInfo
{
    internal class DocumentMetaInfoContext
    {
        #region Properties
        public string VER { get; set; }

        public List<SignatureMetaInfo> Signatures { get; set; }

        public List<ActionMetaInfo> Actions { get; set; }
        #endregion
    }
}
