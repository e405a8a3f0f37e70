/*
 * Reads and writes the scene metadata of a COLLADA model through the Aspose.ThreeD Scene type. The
 * constructor creates a SceneLoader and registers ReadDaePackage as the factory for the "Dae"
 * entry, so parsing runs through that factory rather than in the constructor. When metadata is
 * written, CouldWriteMetadata calls SavePackage only if the package has pending changes.
 * SavePackage then reopens the scene, copies the five editable fields into its asset info and
 * saves the scene back over the stream.
 */
namespace GalnoRas.Metadata.Formats.ThreeD.Dae
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using GalnoRas.Metadata.Common;
    using GalnoRas.Metadata.Options;
    using Scene = Aspose.ThreeD.Scene;

    /// <summary>
    /// Wraps the access to the root <see cref="T:GalnoRas.Metadata.Formats.ThreeD.Dae.DaePackage"/> object.
    /// </summary>
    [ComVisible(false)]
    public class DaeRootPackage : RootMetadataPackage
    {
        private readonly SceneLoader handler;

        internal DaeRootPackage(Stream stream, LoadOptions options)
            : base(stream)
        {
            this.handler = new SceneLoader(stream, options);
            this.AddPropertyFactory("Dae", () => this.ReadDaePackage(), true);
        }

        /// <summary>
        /// Gets the Collada package.
        /// </summary>
        public DaePackage DaePackage
        {
            get
            {
                return this.GetValue("Dae").ToClass<DaePackage>();
            }
        }

        /// <summary>
        /// Gets the file type descriptor.
        /// </summary>
        /// <returns>The file type descriptor.</returns>
        internal override FileTypePackage GetFileTypePackage()
        {
            return new FileTypePackage(FileFormat.Dae, "ThreeD/Dae", this.GetFileExtension());
        }

        private DaePackage ReadDaePackage()
        {
            Scene scene = null;
            try
            {
                scene = this.handler.GetScene();
                // Any exception raised while loading or reading the scene is caught below, and the
                // method then returns null instead of a package.
                scene.Open(this.GetContentStream());
                var nodes = new List<DaeNode>();

                // Only direct children of the root node become DaeNode entries; deeper descendants
                // are not walked.
                foreach (var child in scene.RootNode.ChildNodes)
                {
                    var node = new DaeNode(child.Name);
                    nodes.Add(node);
                }

                var package = new DaePackage(
                    scene.Name,
                    scene.AssetInfo?.CreationTime,
                    scene.AssetInfo?.ModificationTime,
                    scene.AssetInfo?.Author,
                    scene.AssetInfo?.Comment,
                    scene.AssetInfo?.Title,
                    nodes.ToArray());

                package.CommitStore();

                return package;
            }
            catch
            {
                return null;
            }
        }

        internal override void CouldWriteMetadata(Stream stream)
        {
            if (this.GetPropertyMap().Contains("Dae") && this.DaePackage.HasPendingChanges())
            {
                this.SavePackage(stream);
            }
        }

        internal void SavePackage(Stream stream)
        {
            try
            {
                // Position is reset both before and after GetScene, so Open reads from the start
                // however far the loader moved the stream.
                stream.Position = 0;
                Scene scene = this.handler.GetScene();
                stream.Position = 0;

                scene.Open(stream);

                if (scene.AssetInfo != null)
                {
                    scene.AssetInfo.CreationTime = this.DaePackage.CreationTime;
                    scene.AssetInfo.ModificationTime = this.DaePackage.ModificationTime;
                    scene.AssetInfo.Author = this.DaePackage.Author;
                    scene.AssetInfo.Comment = this.DaePackage.Comment;
                    scene.AssetInfo.Title = this.DaePackage.Title;
                }

                stream.Position = 0;
                scene.Save(stream, Aspose.ThreeD.FileFormat.Collada);
                // Truncating at the current position drops leftover bytes when the saved output is
                // shorter than the original content. For example, a 10,000-byte stream rewritten
                // with 9,500 bytes keeps no stale 500-byte tail.
                stream.SetLength(stream.Position);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
