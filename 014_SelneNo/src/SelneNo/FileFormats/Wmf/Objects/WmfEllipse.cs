namespace SelneNo.FileFormats.Wmf.Objects
{
    /// <summary>
    /// Represents WmfEllipse object.
    /// </summary>
    public class WmfEllipse : WmfRectangle
    {
        /// <summary>
        ///Initializes a new instance of the <see cref="WmfEllipse"/> class.
        /// </summary>
        public WmfEllipse()
        {
        }
    }
}
