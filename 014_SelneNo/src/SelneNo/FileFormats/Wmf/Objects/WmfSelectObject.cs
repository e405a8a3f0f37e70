namespace SelneNo.FileFormats.Wmf.Objects
{
    /// <summary>
    /// Select object that should be used in drawing operations.
    /// </summary>
    public class WmfSelectObject : WmfObject
    {
        private readonly WmfGraphicObject _wmfObject;

        /// <summary>
        /// Identifier of WMF object which should be used in drawing operations.
        /// </summary>
        private int _objectIndex;

        /// <summary>
        /// Initializes a new instance of the <see cref="WmfSelectObject"/> class.
        /// </summary>
        /// <param name="wmfObject">The WMF object.</param>
        public WmfSelectObject(WmfGraphicObject wmfObject) => this._wmfObject = wmfObject;

        /// <summary>
        /// Gets the identifier of WMF object that should be used in drawing operations.
        /// </summary>
        /// <value>
        /// The object identifier.
        /// </value>
        public int ObjectIndex
        {
            get
            {
                // Index is read on every get, so it follows later changes to the selected object;
                // a null object falls back to the stored index.
                return this._wmfObject != null ? this._wmfObject.Index : this._objectIndex;
            }

            // Ignored by the getter whenever an object was supplied.
            set => this._objectIndex = value;
        }
    }
}
