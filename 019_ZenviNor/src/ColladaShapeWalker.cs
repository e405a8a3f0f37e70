/*
 * Walks the shells element of a COLLADA node. For each face entry that references another element
 * by id, it binds that element with this node's controller, bound material, curves and surfaces,
 * plus the face's index and orientation. ReadNode hands each bound holder to the reader that
 * holder creates. TryReadInputs follows the same path but merges the bounds that the linked
 * readers report. Any missing input or count mismatch stops the walk or skips the affected shell
 * or face without raising an error.
 */
using System;
using ZenviNor.FileFormats.Collada.FileParser;
using ZenviNor.FileFormats.Collada.FileParser.Elements;
using ZenviNor.Primitives;

internal sealed class ColladaShapeWalker : ColladaReaderBase
{
    /// <summary>
    /// Returns without side effects when the document, the node or the shells element is missing,
    /// or when the instance is not a VisitableNode2.
    /// </summary>
    internal override void ReadNode(ElementHolder parentVisualSceneNode, ContainerElement instance,
        ColladaGeometryBuilder visualScene, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada)
    {
        if (collada == null || collada.Items == null || parentVisualSceneNode == null || !(instance is VisitableNode2))
            return;

        Shells shellsObject = parentVisualSceneNode.Element() as Shells;
        // The depth tracker is optional. When it is present and reports a depth other than -1,
        // only the shell at that position is walked.
        IDepthTracker shapeParent = parentVisualSceneNode as IDepthTracker;
        if (shellsObject == null)
            return;


        // The map is keyed by input semantic name. Each value is indexed by shell, then by face,
        // then by string token.
        var inputsPrimitives = ColladaSourceHelper.BuildPrimitiveMap(shellsObject.Count, shellsObject.Input, shellsObject.FacesCount, shellsObject.Primitives, collada);
        //parse only if all needed inputs are present
        if (!inputsPrimitives.ContainsKey(InputSemantic.FACE.ToString()) ||
            !inputsPrimitives.ContainsKey(InputSemantic.ORIENTATION.ToString()))
            return;

        var vertexLink = inputsPrimitives[InputSemantic.FACE.ToString()];
        //point orientation info (inversed or not)
        var orientationInfo = inputsPrimitives[InputSemantic.ORIENTATION.ToString()];

        // Three counts must agree before anything is read. For example, a Count of 2 needs two
        // FACE entries, two ORIENTATION entries and two face counts.
        int[] facesHolesCount = ColladaSourceReader.ParseIntArray(shellsObject.FacesCount);
        if ((vertexLink.Length != (long)shellsObject.Count) || (orientationInfo.Length != (long)shellsObject.Count) || facesHolesCount.Length != (long)shellsObject.Count)
            return;

        for (ulong i = 0; i < shellsObject.Count; i++)
        {
            // A depth of -1 means every shell is walked. A depth of 1 limits the loop to i == 1.
            if (shapeParent != null && shapeParent.GetDepth() != -1 && shapeParent.GetDepth() != (int)i)//if iteration if not for shape
                continue;

            string[][] primitives = vertexLink[i];
            string[][] orientInfos = orientationInfo[i];
            int faceHolesCount = facesHolesCount[i];

            // A per-shell mismatch skips only that shell rather than ending the whole walk.
            if (primitives.Length != faceHolesCount || orientInfos.Length != faceHolesCount)
                continue;

            for (int j = 0; j < faceHolesCount; j++)
            {
                string[] positions = primitives[j];
                string[] orientInfo = orientInfos[j];

                // Each face needs at least two tokens, a reference and an index, and its first
                // orientation token must name an OrientationTypes member. Checking this first
                // keeps Enum.Parse from throwing.
                if (positions.Length <= 1 ||
                    orientInfo.Length == 0 ||
                    !Enum.IsDefined(typeof(OrientationTypes), orientInfo[0]))
                {
                    continue;
                }

                OrientationTypes orientation = (OrientationTypes)Enum.Parse(typeof(OrientationTypes), orientInfo[0]);

                //external link
                if (int.TryParse(positions[1], out int index) && !string.IsNullOrEmpty(positions[0]) && positions[0].StartsWith(ResourceStrings2.GetString(-923331296)))
                {
                    // Every leading '#' is stripped so the remainder can be used as the document
                    // lookup key.
                    string externalId = positions[0].TrimStart(new char[] { '#' });
                    if (collada.ContainsKey(externalId))
                    {
                        ColladaElement external = collada.GetElement(externalId);
                        if (external != null)
                        {
                            // Binding combines the referenced element with this node's context,
                            // the parsed index and the orientation. A null result skips the face.
                            ElementHolder targetParentVisualSceneNode = external.BindCurveSurfaceIndex(GetControllerOf(parentVisualSceneNode),
                                    GetBindMaterial(parentVisualSceneNode),
                                    GetCurves(parentVisualSceneNode),
                                    GetSurfaces(parentVisualSceneNode),
                                    index,
                                    orientation);

                            if (targetParentVisualSceneNode != null)
                            {
                                var parseFunc = targetParentVisualSceneNode.CreateHandler();
                                if (parseFunc != null)
                                {
                                    // The original instance, geometry builder and document are
                                    // passed through unchanged, so the linked element is read into
                                    // the same scene.
                                    parseFunc.ReadNode(targetParentVisualSceneNode, instance, visualScene, collada);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Follows the same traversal as ReadNode, but asks each linked reader for its bounds instead
    /// of reading geometry. It returns true only if at least one linked reader produced bounds.
    /// </summary>
    internal override bool TryReadInputs(ElementHolder parentVisualSceneNode, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada, out Vector3D2 minArg, out Vector3D2 maxArg)
    {
        // The out values start as null so that every early return leaves them unset, and so the
        // merge below can tell whether it has seen its first result.
        minArg = null;
        maxArg = null;

        if (collada == null || collada.Items == null || parentVisualSceneNode == null)
            return false;

        Shells shellsObject = parentVisualSceneNode.Element() as Shells;
        IDepthTracker shapeParent = parentVisualSceneNode as IDepthTracker;
        if (shellsObject == null)
            return false;

        var inputsPrimitives = ColladaSourceHelper.BuildPrimitiveMap(shellsObject.Count, shellsObject.Input, shellsObject.FacesCount, shellsObject.Primitives, collada);
        //parse only if all needed inputs are present
        if (!inputsPrimitives.ContainsKey(InputSemantic.FACE.ToString()) || !inputsPrimitives.ContainsKey(InputSemantic.ORIENTATION.ToString()))
            return false;

        var vertexLink = inputsPrimitives[InputSemantic.FACE.ToString()];
        var orientationInfo = inputsPrimitives[InputSemantic.ORIENTATION.ToString()];
        int[] facesHolesCount = ColladaSourceReader.ParseIntArray(shellsObject.FacesCount);
        if ((vertexLink.Length != (long)shellsObject.Count) || orientationInfo.Length != (long)shellsObject.Count || (facesHolesCount.Length != (long)shellsObject.Count))
            return false;

        for (ulong i = 0; i < shellsObject.Count; i++)
        {
            if (shapeParent != null && shapeParent.GetDepth() != -1 && shapeParent.GetDepth() != (int)i)//if iteration if not for shape
                continue;

            string[][] primitives = vertexLink[i];
            string[][] orientInfos = orientationInfo[i];
            int faceHolesCount = facesHolesCount[i];
            if (primitives.Length != faceHolesCount || orientInfos.Length != faceHolesCount)
                continue;

            for (int j = 0; j < faceHolesCount; j++)
            {
                string[] positions = primitives[j];
                string[] orientInfo = orientInfos[j];
                if (positions.Length <= 1 ||
                    orientInfo.Length == 0 ||
                    !Enum.IsDefined(typeof(OrientationTypes), orientInfo[0]))
                {
                    continue;
                }

                OrientationTypes orientation = (OrientationTypes)Enum.Parse(typeof(OrientationTypes), orientInfo[0]);

                //external link
                if (int.TryParse(positions[1], out int index) && !string.IsNullOrEmpty(positions[0]) && positions[0].StartsWith(ResourceStrings2.GetString(-923331296)))
                {
                    string externalId = positions[0].TrimStart(new char[] { '#' });
                    if (collada.ContainsKey(externalId))
                    {
                        ColladaElement external = collada.GetElement(externalId);
                        if (external != null)
                        {
                            ElementHolder targetParentVisualSceneNode = external.BindCurveSurfaceIndex(GetControllerOf(parentVisualSceneNode),
                                    GetBindMaterial(parentVisualSceneNode),
                                    GetCurves(parentVisualSceneNode),
                                    GetSurfaces(parentVisualSceneNode),
                                    index,
                                    orientation);
                            if (targetParentVisualSceneNode != null)
                            {
                                var parseFunc = targetParentVisualSceneNode.CreateHandler();
                                if (parseFunc != null)
                                {
                                    Vector3D2 min;
                                    Vector3D2 max;
                                    if (parseFunc.TryReadInputs(targetParentVisualSceneNode, collada, out min, out max))
                                    {
                                        // The first bounds found are taken as they are. Every
                                        // later result is merged into them.
                                        if (minArg == null && maxArg == null)
                                        {
                                            minArg = min;
                                            maxArg = max;
                                        }
                                        else
                                        {
                                            ZenviNor.Primitives.Point3D min1;
                                            ZenviNor.Primitives.Point3D max1;
                                            // Both the accumulated corners and the new corners go
                                            // into ComputeBounds together. Its min and max become
                                            // the new accumulated pair.
                                            ColladaHelper.ComputeBounds(new Point3D[] {
                                                new Point3D(minArg),
                                                new Point3D(maxArg),
                                                new Point3D(min),
                                                new Point3D(max)
                                            }, out min1, out max1);

                                            // The results are converted back from Point3D to
                                            // Vector3D2 so the out parameters keep their declared
                                            // type.
                                            minArg = new Vector3D2(min1.X, min1.Y, min1.Z);
                                            maxArg = new Vector3D2(max1.X, max1.Y, max1.Z);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // This is false when no linked element yielded bounds, even if the shells element itself
        // was valid.
        return (minArg != null && maxArg != null);
    }
}
