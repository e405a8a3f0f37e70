/*
 * Exposes an FBX scene's metadata through a lazily built package and writes edited asset fields
 * back. The constructor keeps a SceneLoader for the source stream and registers GetFbx as the
 * factory for the "Fbx" property. GetFbx reads the scene name, six asset-info strings and the
 * names of the root's direct children. On save, SaveChangesInternal calls WriteToStream only when
 * that property was built and has pending changes. WriteToStream reopens the scene from the
 * destination stream, copies the asset fields over and rewrites the stream in the format it
 * detects there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.IO;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Options;

namespace GalnoRas.Metadata.Formats.ThreeD.Fbx
{
    /// <summary>
    /// Provides access to FBX file metadata.
    /// </summary>
    [ComVisible(false)]
    public class FbxRootPackage : RootMetadataPackage
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly SceneLoader loader;

        /// <summary>
        /// Only the loader is created here; the scene is not opened until the "Fbx" value is first
        /// requested.
        /// </summary>
        internal FbxRootPackage(Stream stream, LoadOptions loadOptions) : base(stream)
        {
            this.loader = new SceneLoader(stream, loadOptions);
            AddPropertyFactory("Fbx", () => this.GetFbx(), true);
        }

        /// <summary>
        /// Gets the FBX package - a wrapper for FBX-specific metadata.
        /// </summary>
        public FbxPackage FbxPackage => GetValue("Fbx").ToClass<FbxPackage>();

        internal override FileTypePackage GetFileTypePackage()
        {
            return new FileTypePackage(FileFormat.Fbx, "ThreeD/Fbx", GetFileExtension());
        }

        /// <summary>
        /// Any failure while opening or reading the scene yields null instead of an exception, so
        /// FbxPackage can be null. Only direct children of the root become FbxNode entries, each
        /// holding just its name.
        /// </summary>
        private FbxPackage GetFbx()
        {
            try
            {
                Aspose.ThreeD.Scene scene = this.loader.InitScene();
                scene.Open(GetContentStream());

                List<FbxNode> nodes = new List<FbxNode>();

                foreach (var item in scene.RootNode.ChildNodes)
                {
                    FbxNode node = new FbxNode(item.Name);
                    nodes.Add(node);
                }

                // When the scene has no AssetInfo, all six asset fields are passed as null.
                var package = new FbxPackage(scene.Name,
                    scene.AssetInfo?.Author,
                    scene.AssetInfo?.Comment,
                    scene.AssetInfo?.ApplicationName,
                    scene.AssetInfo?.ApplicationVendor,
                    scene.AssetInfo?.ApplicationVersion,
                    scene.AssetInfo?.Url,
                    nodes.ToArray());

                package.CommitStore();

                return package;
            }
            catch
            {
                return null;
            }
        }

        internal override void SaveChangesInternal(Stream destStream)
        {
            // The FbxPackage getter is reached only after IsLoaded reports the "Fbx" property
            // present.
            if (GetPropertyMap().IsLoaded("Fbx") && this.FbxPackage.HasPendingChanges())
            {
                WriteToStream(destStream);
            }
        }

        internal void WriteToStream(Stream destStream)
        {
            try
            {
                destStream.Position = 0L;
                Aspose.ThreeD.Scene scene = this.loader.InitScene();

                destStream.Position = 0L;
                // The scene is read from destStream, not the content stream, so destStream must
                // already hold a readable copy of the file.
                scene.Open(destStream);
                if (scene.AssetInfo != null)
                {
                    scene.AssetInfo.Author = this.FbxPackage.Author;
                    scene.AssetInfo.Comment = this.FbxPackage.Comment;
                    scene.AssetInfo.ApplicationName = this.FbxPackage.ApplicationName;
                    scene.AssetInfo.ApplicationVendor = this.FbxPackage.ApplicationVendor;
                    scene.AssetInfo.ApplicationVersion = this.FbxPackage.ApplicationVersion;
                    scene.AssetInfo.Url = this.FbxPackage.Url;
                }
                destStream.Position = 0L;
                // Detection must run before SetLength(0) below because it reads the existing
                // bytes; a null result falls back to FBX7700Binary.
                Aspose.ThreeD.FileFormat fileFormat = Aspose.ThreeD.FileFormat.Detect(destStream, "");
                destStream.Position = 0L;
                destStream.SetLength(0L);

                if (fileFormat != null)
                {
                    scene.Save(destStream, fileFormat);
                }
                else
                {
                    scene.Save(destStream, Aspose.ThreeD.FileFormat.FBX7700Binary);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
