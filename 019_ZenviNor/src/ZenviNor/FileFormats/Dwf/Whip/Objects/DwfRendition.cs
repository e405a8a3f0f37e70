/*
 * Groups the drawing state a parser shares across objects: drawing info, color map, palette,
 * layer, line weight and line style. The constructor fills the first four, and line weight and
 * line style stay null until their setters run. DrawingInfo and ColorMap have only private
 * setters, so the objects they return are fixed after construction while their contents can still
 * change.
 */
using ZenviNor.CadExceptions;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Service;

namespace ZenviNor.FileFormats.Dwf.Whip.Objects
{
    /// <summary>
    /// DwfRendition object
    /// </summary>
    public class DwfRendition
    {
        #region constructors / destructors
        
        /// <summary>
        /// revisionVersion is used only by the DwfWhipColorMap constructor.
        /// </summary>
        public DwfRendition(int revisionVersion)
        {
            SetDwfDrawingInfo(new DwfDrawingInfo());
            SetDwfColorMap(new DwfWhipColorMap(revisionVersion));
            SetPalette(new RenditionPalette());
            SetLayer(new RenditionLayer(false));
        }
        #endregion

        #region properties
        
        public DwfDrawingInfo DrawingInfo { get { return drawingInfo; } }

        private void SetDwfDrawingInfo(DwfDrawingInfo value)
        {
            drawingInfo = value;
        }

        /// <summary>
        /// Separate from DrawingInfo.ColorMap, which ReadNextObject replaces; this one stays the
        /// map built in the constructor.
        /// </summary>
        public DwfWhipColorMap ColorMap { get { return colorMap; } }

        private void SetDwfColorMap(DwfWhipColorMap dwfWhipColorMap)
        {
            colorMap = dwfWhipColorMap;
        }

        internal RenditionPalette GetPalette()
        {
            return palette;
        }

        internal void SetPalette(RenditionPalette renditionPalette)
        {
            palette = renditionPalette;
        }

        internal RenditionLayer GetLayer()
        {
            return layer;
        }

        internal void SetLayer(RenditionLayer renditionLayer)
        {
            layer = renditionLayer;
        }

        /// <summary>
        /// Null until SetLineWeight runs; ReadNextObject copies whatever is here onto each drawable
        /// it returns.
        /// </summary>
        internal Service.DwfWhipLineWeight GetLineWeight()
        {
            return lineWeight;
        }

        internal void SetLineWeight(Service.DwfWhipLineWeight value)
        {
            lineWeight = value;
        }

        /// <summary>
        /// Like the line weight, null until SetLineStyle assigns it, and copied onto each drawable
        /// as is.
        /// </summary>
        internal Service.DwfWhipLineStyle GetLineStyle()
        {
            return lineStyle;
        }

        internal void SetLineStyle(Service.DwfWhipLineStyle value)
        {
            lineStyle = value;
        }
        #endregion

        #region fields

        private DwfDrawingInfo drawingInfo = null;
        private DwfWhipColorMap colorMap = null;
        private RenditionPalette palette = null;
        private RenditionLayer layer = null;
        private DwfWhipLineWeight lineWeight = null;
        private DwfWhipLineStyle lineStyle = null;

        #endregion

    }
}
