/*
 * Reads 3DS model metadata: the root node's name and material names, plus each top-level node's
 * name and material names. ThreeDSRootPackage registers GetThreeDS as the lazy factory for its
 * "ThreeDS" property. GetThreeDS rewinds the content stream and opens it through the shared
 * SceneLoader without naming a format. It then copies the data into ThreeDSNode and ThreeDSPackage
 * values stored under the "Name", Materials and "Nodes" keys.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.IO;
using Aspose.ThreeD;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Options;
using FileFormat = GalnoRas.Metadata.Common.FileFormat;

namespace GalnoRas.Metadata.Formats.ThreeD.ThreeDS
{
    /// <summary>
    /// Represents a model node.
    /// </summary>
    [ComVisible(false)]
    public sealed class ThreeDSNode : CustomPackage
    {
        /// <summary>
        /// Materials are stored under MetadataKeys2.Materials, the same key the package uses for
        /// its root-level list.
        /// </summary>
        internal ThreeDSNode(string name, string[] materials) : base(MetadataType.ThreeDS)
        {
            this.SetValue("Name", name);
            this.SetValue(MetadataKeys2.Materials, materials);
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name => GetValue("Name").ToClass<string>();

        /// <summary>
        /// Gets the materials.
        /// </summary>
        public string[] Materials => GetValue(MetadataKeys2.Materials).ToArray<string>();
    }

    /// <summary>
    /// Represents a model.
    /// </summary>
    [ComVisible(false)]
    public sealed class ThreeDSPackage : CustomPackage
    {
        internal ThreeDSPackage(string name, string[] materials, ThreeDSNode[] nodes) : base(MetadataType.ThreeDS)
        {
            this.SetValue("Name", name);
            this.SetValue(MetadataKeys2.Materials, materials);
            this.SetValue("Nodes", nodes);
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name => GetValue("Name").ToClass<string>();

        /// <summary>
        /// Gets the materials.
        /// </summary>
        public string[] Materials => GetValue(MetadataKeys2.Materials).ToArray<string>();

        /// <summary>
        /// Gets the nodes.
        /// </summary>
        public ThreeDSNode[] Nodes => GetValue("Nodes").ToArray<ThreeDSNode>();
    }

    [ComVisible(false)]
    public class ThreeDSRootPackage : RootMetadataPackage
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly SceneLoader loader;

        internal ThreeDSRootPackage(Stream stream, LoadOptions loadOptions) : base(stream)
        {
            this.loader = new SceneLoader(stream, loadOptions);
            AddPropertyFactory("ThreeDS", () => this.GetThreeDS(), true);
        }

        /// <summary>
        /// Gets the ThreeDS package - a wrapper for ThreeDS-specific metadata.
        /// </summary>
        public ThreeDSPackage ThreeDSPackage => GetValue("ThreeDS").ToClass<ThreeDSPackage>();

        internal override FileTypePackage GetFileTypePackage()
        {
            return new FileTypePackage(FileFormat.ThreeDS, "ThreeD/ThreeDS", GetFileExtension());
        }

        private ThreeDSPackage GetThreeDS()
        {
            try
            {
                Scene scene = this.loader.InitScene();
                // Rewound so the scene reader sees the file from its first byte whatever the
                // stream's current position.
                GetContentStream().Position = 0L;
                scene.Open(GetContentStream());

                List<ThreeDSNode> nodes = new List<ThreeDSNode>();

                foreach (var item in scene.RootNode.ChildNodes)
                {
                    // Material names keep their order in item.Materials; a node with no materials
                    // gets an empty array, and a material without a name gives a null entry.
                    List<string> materials = item.Materials.Select(m => m.Name).ToList();
                    ThreeDSNode node = new ThreeDSNode(item.Name, materials.ToArray());
                    nodes.Add(node);
                }

                // The package-level materials are those attached to the root node itself, not a
                // merge of the children's lists.
                List<string> sceneMaterials = scene.RootNode.Materials.Select(m => m.Name).ToList();
                ThreeDSPackage package = new ThreeDSPackage(scene.RootNode.Name, sceneMaterials.ToArray(), nodes.ToArray());
                package.CommitStore();

                return package;
            }
            catch
            {
                // Any failure, including a stream the reader cannot open, makes ThreeDSPackage
                // null.
                return null;
            }
        }
    }
}
