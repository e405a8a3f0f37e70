namespace ZenbeMex.Shapes.Rendering.Docx
{
    internal sealed class GroupShapeDocxRenderer : DocxShapeRenderer
    {
#region Class Members (Methods)

        /// <summary>
        /// Creates an instance of the renderer.
        /// </summary>
        public GroupShapeDocxRenderer(IShapeData shapeData)
            : base(RendererKind.Group, shapeData, 0)
        { }


        /// <summary>
        /// Method that actually does conversion for a specific shape type.
        /// </summary>
        internal override void DoConvert()
        {
            DrawingMl outputWriter = new DrawingMl(ShapeData);
            // Shifts the group's output up by its own height, so the drawing is placed relative to
            // its bottom edge rather than its top.
            outputWriter.Translate(0f, -ShapeData.Bounds.Height);
        }

#endregion
    }
}
