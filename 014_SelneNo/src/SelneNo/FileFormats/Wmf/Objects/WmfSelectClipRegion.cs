namespace SelneNo.FileFormats.Wmf.Objects
{
    public class WmfSelectClipRegion : WmfObject
    {
        private readonly WmfGraphicObject _region;

        /// <summary>
        /// Identifier of WMF object which should be used as clip region.
        /// </summary>
        private int _objectIndex;

        /// <summary>
        /// Initializes a new instance of the <see cref="WmfSelectClipRegion"/> class.
        /// </summary>
        /// <param name="region">The clip region.</param>
        public WmfSelectClipRegion(WmfGraphicObject region) => this._region = region;

        /// <summary>
        /// Gets the identifier of WMF object that should be used as clip region.
        /// </summary>
        /// <value>
        /// The object identifier.
        /// </value>
        public int ObjectIndex
        {
            get
            {
                // A supplied region's current Index always wins; the stored index is reported only
                // when the constructor received null.
                return this._region != null ? this._region.Index : this._objectIndex;
            }

            // Has no visible effect on the getter while a region is held.
            set => this._objectIndex = value;
        }
    }
}
