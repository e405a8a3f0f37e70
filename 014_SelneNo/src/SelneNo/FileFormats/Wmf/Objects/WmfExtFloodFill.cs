/*
 * Extends the flood-fill data with a fill mode and keeps the inherited color and start point as
 * they are.
 */
using SelneNo.FileFormats.Wmf.Consts;

namespace SelneNo.FileFormats.Wmf.Objects
{
    /// <summary>
    /// Defines extended flood fill.
    /// </summary>
    public class WmfExtFloodFill : WmfFloodFill
    {
        private WmfFloodFillMode fMode;

        public WmfFloodFillMode Mode
        {
            get { return this.fMode; }
            set { this.fMode = value; }
        }
    }
}
