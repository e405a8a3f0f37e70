using System;
using System.Collections.Generic;
using System.Text;
using ZenviNor.FileFormats.U3d.Elements;

namespace ZenviNor.FileFormats.U3d
{
    /// <summary>
    /// Represents U3d image in tree.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class U3dImage : Image
    {
        /// <summary>
        /// The width.
        /// </summary>
        private int _width;
        /// <summary>
        /// The height.
        /// </summary>
        private int _height;
        /// <summary>
        /// The depth.
        /// </summary>
        private int _depth;

        /// <summary>
        /// This is the root of the whole file
        /// </summary>
        private readonly U3dScene _file;
        /// <summary>
        /// The scene indexer.
        /// </summary>
        private readonly U3dSceneIndexer _model;

        /// <summary>
        /// Initializes a new instance of the <see cref="U3dImage"/> class.
        /// </summary>
        /// <param name="file">The file.</param>
        internal U3dImage(U3dScene file)
        {
            // The indexer is built from the node list of the scene, so GetLogicalTree reflects the
            // file as loaded and is not rebuilt later.
            _file = file;
            _model = new U3dSceneIndexer(_file.nodes);

            // The calculator receives this image, so it runs after _file and _model are set and
            // may read them through the getters.
            var extent = new BoundsCalculator2(this, 0);
            // Extents are truncated to int, so a span of 12.9 gives a width of 12; a span under 1
            // gives 0.
            _width = (int)(extent.MaxExtent.X - extent.MinExtent.X);
            _height = (int)(extent.MaxExtent.Y - extent.MinExtent.Y);
            _depth = (int)(extent.MaxExtent.Z - extent.MinExtent.Z);
        }

        private void PrintAttribute(NamedMatrixEntry attribute, StringBuilder sb, int depth)
        {
            var shaderMark = new string('\t', depth);
            sb.AppendLine(string.Format(ResourceStrings2.GetString(-923423404),
                shaderMark,
                attribute.Name,
                attribute.Matrix));
        }

        private void PrintResource(List<TreeNode9> resource, StringBuilder sb, int depth)
        {
            // Null or empty lists end the recursion, so leaf resources print nothing further.
            if (resource == null || resource.Count == 0)
            {
                return;
            }

            foreach (var u3dResource in resource)
            {
                sb.AppendLine(string.Format(ResourceStrings2.GetString(-923423427), new string('\t', depth), u3dResource.GetInfo(), u3dResource));
                foreach (var attribute in u3dResource.GetAttributes())
                {
                    // Attributes are indented one level below their resource, at the same depth as
                    // its children.
                    PrintAttribute(attribute, sb, depth + 1);
                }

                PrintResource(u3dResource.GetChildren(), sb, depth + 1);
            }
        }

        /// <summary>
        /// Prints the node and the nodes placed under it.
        /// </summary>
        /// <param name="sb"></param>
        /// <param name="node"></param>
        /// <param name="mergeNameAndCount"></param>
        /// <param name="marginfactor"></param>
        private void PrintNode(StringBuilder sb, string node, int mergeNameAndCount, int marginfactor)
        {
            // An empty node name is printed with a resource label instead of a blank line.
            string name = node == string.Empty ? ResourceStrings2.GetString(-923429720) : node;
            // The count suffix appears only when more than one matrix links the node to its
            // parent; roots pass 0 and get none.
            string withCount = mergeNameAndCount> 1 ? string.Format(ResourceStrings2.GetString(-923429702), mergeNameAndCount) : string.Empty;

            sb.AppendLine(new string('\t', marginfactor) + name + withCount);
            // Children are found by scanning every entry for one whose matrix map has this node as
            // a key, so each level costs a full pass over the model matrices.
            foreach (var child in GetLogicalTree().GetModelMatrices())
            {
                if (child.Value.ContainsKey(node))
                {
                    // Each child is indented one tab deeper; a cycle in the parent links would
                    // recurse without end.
                    PrintNode(sb, child.Key, child.Value[node].Count, marginfactor + 1);
                }
            }
        }

        internal U3dScene GetDocument()
        {
            if (_file == null)
            {
                return null;
            }

            return _file;
        }

        internal Dictionary<string, U3dBaseMesh> GetBaseMeshes()
        {
            if (_file == null)
            {
                return null;
            }

            return _file.BaseMeshes;
        }

        internal Dictionary<string, U3dAuthorMesh> GetAuthorMeshes()
        {
            if (_file == null)
            {
                return null;
            }

            return _file.AuthorMeshes;
        }

        internal Dictionary<string, U3dAuthorLineSet> GetAuthorLineSets()
        {
            if (_file == null)
            {
                return null;
            }

            return _file.AuthorLineSets;
        }

        /// <summary>
        /// Returns enumerator of all model resources including base meshes (normals) and author mashes (drawings).
        /// </summary>
        /// <returns></returns>
        internal IEnumerable<(string, U3dModel)> EnumerateModels()
        {
            // A null base mesh map ends the enumeration before author meshes and line sets are
            // visited.
            if (GetBaseMeshes() == null)
            {
                yield break;
            }

            foreach (var baseModel in GetBaseMeshes())
            {
                yield return (baseModel.Key, baseModel.Value);
            }

            // A null author mesh map also skips the line sets that follow it.
            if (GetAuthorMeshes() == null)
            {
                yield break;
            }

            foreach (var authorModel in GetAuthorMeshes())
            {
                yield return (authorModel.Key, authorModel.Value);
            }

            if (GetAuthorLineSets() == null)
            {
                yield break;
            }

            foreach (var authorLine in GetAuthorLineSets())
            {
                yield return (authorLine.Key, authorLine.Value);
            }
        }

        /// <summary>
        /// Describes U3D file in string structure.
        /// </summary>
        /// <returns></returns>
        internal string GetNodeTreeText()
        {
            StringBuilder sb = new StringBuilder();
            // Unlike the getters, this reads _file directly and does not check it for null.
            PrintResource(_file.nodes, sb, 0);
            return sb.ToString();
        }

        internal override bool Is3D => true;

        /// <summary>
        /// Gets U3D image original Width, pix.
        /// </summary>
        public override int Width => _width;

        /// <summary>
        /// Gets U3D image  original Height, pix.
        /// </summary>
        public override int Height => _height;

        /// <summary>
        /// Gets U3D image  original Depth, pix.
        /// </summary>
        public override int Depth => _depth;

        /// <summary>
        /// False for FilteredImage. True in other cases.
        /// </summary>
        public override bool IsCached => true;

        /// <summary>
        /// Caching is not supported for this image.
        /// </summary>
        public override void CacheData()
        {
            // The data is held in the scene object for the lifetime of the image, so there is
            // nothing separate to cache.
            throw new NotSupportedException();
        }

        protected override void SaveData(System.IO.Stream stream)
        {
            // Writing back to a stream is not available for this format.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns the scene indexer.
        /// </summary>
        /// <returns>The scene indexer.</returns>
        internal U3dSceneIndexer GetLogicalTree()
        {
            return _model;
        }

        /// <summary>
        /// Describes U3d structure in string of all logical models, starting from the root models.
        /// </summary>
        /// <returns>Full tree of logic models.</returns>
        public string GetLogicalModelsTree()
        {
            StringBuilder sb = new StringBuilder();

            foreach (var baseBranch in GetLogicalTree().GetModelMatrices())
            {
                // Only entries with no parent matrices are treated as roots; every other model is
                // reached through PrintNode.
                if (baseBranch.Value.Count != 0)
                {
                    continue;
                }

                PrintNode(sb, baseBranch.Key, 0, 0);
            }

            return sb.ToString();
        }
    }
}
