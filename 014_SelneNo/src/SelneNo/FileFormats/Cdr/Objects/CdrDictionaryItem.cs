/*
 * Base class for dictionary entries that adds an integer Id, serialized to JSON under the opt-in
 * policy.
 */
using Newtonsoft.Json;

namespace SelneNo.FileFormats.Cdr.Objects
{
    [JsonObject(MemberSerialization.OptIn)]
    public class CdrDictionaryItem : CdrObject
    {
        private int id;

        [JsonProperty]
        public int Id
        {
            get { return id; }
            set { id = value; }
        }
    }
}
