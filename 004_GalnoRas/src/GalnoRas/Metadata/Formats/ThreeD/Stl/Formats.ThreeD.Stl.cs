/*
 * Reads STL model metadata into read-only packages: the model's name and the names of its
 * top-level nodes. StlRootPackage registers GetStl as the lazy factory for its "Stl" property.
 * GetStl opens the content stream with the shared SceneLoader, trying the binary STL reader first
 * and the ASCII reader second. It wraps the results in StlNode and StlPackage values, which are
 * held by key in the CustomPackage store. No save path is defined here.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.IO;
using Aspose.ThreeD;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Common.Search;
using GalnoRas.Metadata.Options;
using FileFormat = GalnoRas.Metadata.Common.FileFormat;

namespace GalnoRas.Metadata.Formats.ThreeD.Stl
{
    /// <summary>
    /// Represents a STL model node.
    /// </summary>
    [ComVisible(false)]
    public sealed class StlNode : CustomPackage
    {
        internal StlNode(string name) : base(MetadataType.Stl)
        {
            SetValue("Name", name);
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name => GetValue("Name").ToClass<string>();
    }

    /// <summary>
    /// Represents a STL model.
    /// </summary>
    [ComVisible(false)]
    public sealed class StlPackage : CustomPackage
    {
        internal StlPackage(string name, StlNode[] nodes) : base(MetadataType.Stl)
        {
            SetValue("Name", name);
            SetValue("Nodes", nodes);
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name => GetValue("Name").ToClass<string>();

        /// <summary>
        /// Gets the STL nodes.
        /// </summary>
        public StlNode[] Nodes => GetValue("Nodes").ToArray<StlNode>();
    }

/// <summary>
    /// Provides access to STL file metadata.
    /// </summary>
    [ComVisible(false)]
    public class StlRootPackage : RootMetadataPackage
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly SceneLoader loader;

        internal StlRootPackage(Stream stream, LoadOptions loadOptions) : base(stream)
        {
            this.loader = new SceneLoader(stream, loadOptions);
            AddPropertyFactory("Stl", () => this.GetStl(), true);
        }

        /// <summary>
        /// Gets the package - a wrapper for STL-specific metadata.
        /// </summary>
        public StlPackage StlPackage => GetValue("Stl").ToClass<StlPackage>();

        internal override FileTypePackage GetFileTypePackage()
        {
            return new FileTypePackage(FileFormat.Stl, "ThreeD/Stl", GetFileExtension());
        }

        private StlPackage GetStl()
        {
            try
            {
                Scene scene = this.loader.InitScene();

                // Rewound so the binary attempt starts at the first byte whatever the stream's
                // current position.
                this.GetContentStream().Position = 0L;

                try
                {
                    scene.Open(GetContentStream(), Aspose.ThreeD.FileFormat.STLBinary);
                }
                catch {
                    try
                    {
                        // The failed binary attempt may have consumed bytes, so the stream is
                        // rewound again before the ASCII attempt.
                        this.GetContentStream().Position = 0L;
                        scene.Open(GetContentStream(), Aspose.ThreeD.FileFormat.STLASCII);
                    }
                    catch
                    {
                        // A stream that neither reader accepts yields null, so StlPackage becomes
                        // null rather than throwing.
                        return null;
                    }
                }

                List<StlNode> nodes = new List<StlNode>();

                // Only direct children of the root are listed, each as a name-only StlNode.
                foreach (var item in scene.RootNode.ChildNodes)
                {
                    StlNode node = new StlNode(item.Name);
                    nodes.Add(node);
                }

                // The package name comes from the root node, not from the scene object as in the
                // FBX reader.
                var package = new StlPackage(scene.RootNode.Name, nodes.ToArray());
                package.CommitStore();

                return package;
            }
            catch
            {
                // Failures outside the two open attempts, such as while walking nodes, also yield
                // null.
                return null;
            }
        }
    }
}
