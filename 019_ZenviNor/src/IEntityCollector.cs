/*
 * Collects Vector3D2 results for a CAD entity under a transform, optionally recursing into
 * children.
 */
using System.Collections.Generic;

using ZenviNor.FileFormats.Cad.CadObjects;

internal interface IEntityCollector : ICadEntityHandler
    {
    System.Collections.Generic.List<Vector3D2> CollectEntities(CadEntityBase entity, CadRenderer renderer, Matrix4 transform, bool recursive);
}
