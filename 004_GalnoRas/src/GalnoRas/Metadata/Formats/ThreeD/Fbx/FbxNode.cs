namespace GalnoRas.Metadata.Formats.ThreeD.Fbx
{
    using System.Runtime.InteropServices;
    using GalnoRas.Metadata.Common;
    using GalnoRas.Metadata.Tagging;

    /// <summary>
    /// Represents an FBX Scene Node element.
    /// </summary>
    [ComVisible(false)]
    public sealed class FbxNode : CustomPackage
    {
        /// <summary>
        /// Holds only the node name, under the key Name. With no setter, it keeps the value it was
        /// given.
        /// </summary>
        internal FbxNode(string name)
            : base(MetadataType.Fbx)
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
