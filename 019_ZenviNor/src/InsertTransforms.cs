/// <summary>
/// Static helpers that build 4x4 matrices from a block insert and its block, plus a serializable
/// filter that picks out attribute entities. Both insert builders chain products from left to
/// right, starting from a default Matrix4. They differ in how the extrusion direction enters the
/// product.
/// </summary>
internal static class InsertTransforms
{
    private static Matrix4 BuildInsertMatrix(global::ZenviNor.FileFormats.Cad.CadObjects.CadInsertObject insert,global::ZenviNor.FileFormats.Cad.CadObjects.CadBlockEntity block)
    {
        // The extrusion matrix is the first factor after the default Matrix4, ahead of the point,
        // rotation and scale terms.
        return new Matrix4()*ViewTransformBuilder.CreateExtrusionMatrix (insert.ExtrusionDirection)*Matrix4.Scaling(insert.InsertionPoint.X, insert.InsertionPoint.Y, insert.InsertionPoint.Z)*Matrix4.RotationZ (insert.RotationAngle)*Matrix4.Translation (insert.ScaleX,insert.ScaleY,insert.ScaleZ)*Matrix4.Scaling(-block.BasePoint.X*insert.ScaleX,-block.BasePoint.Y*insert.ScaleY,-block.BasePoint.Z*insert.ScaleZ);
    }

    private static Matrix4 BuildOcsInsertMatrix(global::ZenviNor.FileFormats.Cad.CadObjects.CadInsertObject insert,global::ZenviNor.FileFormats.Cad.CadObjects.CadBlockEntity block)
    {
        Matrix4 identity = new Matrix4();
        Matrix4 extrusion = ViewTransformBuilder.CreateExtrusionMatrix (insert.ExtrusionDirection);
        global::ZenviNor.Primitives.Point3D insertionPoint = insert.InsertionPoint.ToPoint3D();
        // Here the insertion point is transformed by the extrusion matrix first, and the extrusion
        // matrix is left out of the product.
        insertionPoint.Transform (extrusion);
        return identity*Matrix4.Scaling(insertionPoint.X, insertionPoint.Y, insertionPoint.Z)*Matrix4.RotationZ (insert.RotationAngle)*Matrix4.Translation (insert.ScaleX,insert.ScaleY,insert.ScaleZ)*Matrix4.Scaling(-block.BasePoint.X*insert.ScaleX,-block.BasePoint.Y*insert.ScaleY,-block.BasePoint.Z*insert.ScaleZ);
    }

    /// <summary>
    /// Returns only the extrusion matrix for the insert's extrusion direction.
    /// </summary>
    private static Matrix4 BuildExtrusionMatrix(global::ZenviNor.FileFormats.Cad.CadObjects.CadInsertObject insert)
    {
        global::ZenviNor.FileFormats.Cad.CadObjects.CadInsertObject source=insert;
        return ViewTransformBuilder.CreateExtrusionMatrix (source.ExtrusionDirection);
    }

    [global::System.Serializable]
    private sealed class AttributeFilter
    {
        public static Converter2<global::ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase,bool>AttributePredicate;
        public static readonly AttributeFilter Instance=new AttributeFilter ();
        /// <summary>
        /// True only for CadAttrib instances; a null entity gives false because the is test fails
        /// on null.
        /// </summary>
        internal bool IsAttribute(global::ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity)
        {
            global::ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase candidate=entity;
            return candidate is global::ZenviNor.FileFormats.Cad.CadObjects.AttEntities.CadAttrib;
        }
    }
}
