namespace GalnoRas.Metadata.Formats.ThreeD.Dae
{
    using System.Runtime.InteropServices;
    using GalnoRas.Metadata.Common;
    using GalnoRas.Metadata.Tagging;

    /// <summary>
    /// Represents a COLLADA Scene Node element.
    /// </summary>
    [ComVisible(false)]
    public sealed class DaeNode : CustomPackage
    {
        /// <summary>
        /// Holds only the node name, under the key Name. With no setter, it keeps the value it was
        /// given.
        /// </summary>
        internal DaeNode(string name)
            : base(MetadataType.Dae)
        {
            this.SetValue("Name", name);
        }

        /// <summary>
        /// Gets name of the node.
        /// </summary>
        public string Name
        {
            get
            {
                return this.GetValue("Name").ToClass<string>();
            }
        }
    }
}
