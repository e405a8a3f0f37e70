namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// <summary>
    /// EMR_ELLIPSE record type
    /// Defines an ellipse;
    /// The ellipse shall be defined by a bounding rectangle and shall be drawn with the current pen and shall be filled with the current brush.
    /// </summary>
    [EmfRecordSignature("EMR_ELLIPSE")]
    public sealed class EmfEllipse : EmfDrawingRecordType
    {
        /// <summary>
        /// Only the box is stored. The pen and brush come from the drawing state at playback, so
        /// record order matters.
        /// </summary>
        private Rectangle box;

        public Rectangle Box
        {
            get => this.box;

            set => this.box = value;
        }
    }
}
