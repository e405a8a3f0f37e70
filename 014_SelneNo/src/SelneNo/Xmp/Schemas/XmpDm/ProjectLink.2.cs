using SelneNo.Xmp.Types;

namespace SelneNo.Xmp.Schemas.XmpDm{
    
/// <summary>
/// Holds the link to an associated project. Both properties carry the serialized attribute, so Path
/// and Type are what get written out as the project link.
/// </summary>
[ConfigurationAttribute(FormatKind.Standard)]
    public sealed class ProjectLink : XmpTypeBase
    {
        /// <summary>
        /// Gets or sets the path of an associated project.
        /// </summary>
        [SerializedAttribute]
        public string Path { get; set; }

        /// <summary>
        /// Gets or sets the type of the associated project.
        /// </summary>
        [SerializedAttribute]
        public ProjectType Type { get; set; }
    }
}
