/*
 * Renders a visual scene or measures its bounds by passing each of its nodes to another handler.
 * Both methods check their inputs, cast the holder's element to a VisualScene, and build one
 * offset matrix from the scene's node list. Each node is then wrapped in a new ElementHolder that
 * carries that matrix, and the handler that holder creates does the work. ReadNode forwards
 * rendering to those handlers, while TryReadInputs merges the boxes the children report into one
 * box. A node is skipped when its holder or handler comes back null.
 */
using ZenviNor.FileFormats.Collada.FileParser.Elements;
using ZenviNor.Primitives;

    /// <summary>
    /// Walks the nodes of a visual scene
    /// </summary>
    internal sealed class ColladaSceneWalker : ColladaReaderBase
    {
        /// <summary>
        /// Render visual scene geometry
        /// </summary>
        /// <param name="elementId">The element id</param>
        /// <param name="renderer">The renderer</param>
        /// <param name="dae">The collada</param>
        internal override void ReadNode(ElementHolder elementId, ContainerElement renderer, ColladaGeometryBuilder context, Collada dae)
        {
            // Nothing is drawn unless the renderer is a VisitableNode2. It is only type-checked
            // here and is still passed on as a ContainerElement.
            if (dae == null || dae.Items == null || elementId == null || !(renderer is VisitableNode2))
            {
                return;
            }

            VisualScene visualScene = elementId.Element() as VisualScene;
            if (visualScene == null || visualScene.Node == null)
            {
                return;
            }

            // The matrix is built once from the whole node list, and every child holder gets the
            // same instance.
            Matrix4 offsets = ColladaHelper.BuildCameraMatrix(visualScene.Node, dae);
            foreach (Node node in visualScene.Node)
            {
                ElementHolder newElementId = node.ToElementHolder(offsets);
                if (newElementId != null)
                {
                    ColladaReaderBase processor = newElementId.CreateHandler();
                    if (processor != null)
                    {
                        processor.ReadNode(newElementId, renderer, context, dae);
                    }
                }
            }
        }

        /// <summary>
        /// Tries to find the 3D coordinates of all the primitives in a visual scene
        /// </summary>
        /// <param name="elementId">The element id</param>
        /// <param name="dae">The collada</param>
        /// <param name="min">Minimum corner of the bounds</param>
        /// <param name="max">Maximum corner of the bounds</param>
        /// <returns>True if geometry found</returns>
        internal override bool TryReadInputs(ElementHolder elementId, Collada dae, out Vector3D2 min, out Vector3D2 max)
        {
            // Out parameters must be set before the early returns. A null min and max also marks
            // that no child bounds have been found yet.
            min = null;
            max = null;
            if (dae == null || dae.Items == null || elementId == null)
            {
                return false;
            }

            VisualScene visualScene = elementId.Element() as VisualScene;
            if (visualScene == null || visualScene.Node == null)
            {
                return false;
            }

            Matrix4 offsets = ColladaHelper.BuildCameraMatrix(visualScene.Node, dae);
            foreach (Node node in visualScene.Node)
            {
                ElementHolder newElementId = node.ToElementHolder(offsets);
                if (newElementId != null)
                {
                    ColladaReaderBase processor = newElementId.CreateHandler();
                    Vector3D2 childMin;
                    Vector3D2 childMax;
                    if (processor != null && processor.TryReadInputs(newElementId, dae, out childMin, out childMax))
                    {
                        // The first child that succeeds sets the running box directly, with
                        // nothing to merge.
                        if (min == null && max == null)
                        {
                            min = childMin;
                            max = childMax;
                        }
                        else
                        {
                            Point3D newMin, newMax;
                            // The running corners and the child's corners go in as four points.
                            // The min and max that come back replace the running box.
                            ColladaHelper.ComputeBounds(new[] { new Point3D(min), new Point3D(max), new Point3D(childMin), new Point3D(childMax) }, out newMin, out newMax);
                            min = new Vector3D2(newMin.X, newMin.Y, newMin.Z);
                            max = new Vector3D2(newMax.X, newMax.Y, newMax.Z);
                        }
                    }
                }
            }

            // This is false when no child handler reported bounds. Children that fail do not
            // affect the result.
            return min != null && max != null;
        }
    }
