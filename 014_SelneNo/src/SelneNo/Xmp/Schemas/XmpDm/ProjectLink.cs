namespace SelneNo.Xmp.Schemas.XmpDm
{
    using SelneNo.Xmp.Types;
    using Newtonsoft.Json;

    /// <summary>
    /// Class ProjectLink. This class cannot be inherited.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class ProjectLink : XmpTypeBase
    {
        /// <summary>
        /// Path to project.
        /// </summary>
        [JsonProperty]
        public string Path
        {
            get => path;
            // Stored as given, including null.
            set => path = value;
        }

        /// <summary>
        /// Type of project
        /// </summary>
        [JsonProperty]
        public ProjectType Type
        {
            get => type;
            set => type = value;
        }

        /// <summary>
        /// Under opt-in serialization these fields are never written directly; JSON carries them
        /// only through the attributed properties.
        /// </summary>
        private string path;
        private ProjectType type;
    }
}
