namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    /// <summary>
    /// Represents the path that was recording before the previous drawing operation
    /// </summary>
    public sealed class EmfPlusLinePath : EmfPlusStructureObjectType
    {
        /// <summary>
        /// Path data
        /// </summary>
        private EmfPlusPath linePath;
        /// <summary>
        /// Gets or sets the line path.
        /// </summary>
        /// <value>The line path.</value>
        public EmfPlusPath LinePath
        {
            // Holds the reference itself. Null is accepted, and later changes to the path show
            // through here.
            get { return linePath; }
            set { linePath = value; }
        }
    }
}
