/*
 * Exports an image to DWFx: Export wraps the output stream in a DWFx writer, runs the base export,
 * then finishes the writer, and each page reaching TryRasterizePage is handed to that writer.
 */
using ZenviNor.ImageOptions;


namespace ZenviNor.Internal {
    internal sealed class DwfxExporter2 : RasterizerBase<DwfxOptions> {
        private DwfxExporter3 dwfxWriter;
        public override void Export(Image image, System.IO.Stream stream, ImageOptionsBase options, Rectangle bounds) {
            dwfxWriter = new DwfxExporter3(stream, options as DwfxOptions);
            base.Export(image, stream, options, bounds);
            dwfxWriter.FinishRendering();
        }

        /// <summary>
        /// Inch is kept only when the options ask for it; every other unit falls back to
        /// millimeters.
        /// </summary>
        public override UnitType GetUnitType(ImageOptionsBase options) {
            if (options.VectorRasterizationOptions.UnitType == UnitType.Inch)
                return UnitType.Inch;
            return UnitType.Millimeter;
        }

        protected override bool TryRasterizePage(Image image, ImageOptionsBase options, System.IO.Stream stream, ToleranceValue page) {
            dwfxWriter.VisitNode(page);
            return true;
        }
    }
}
