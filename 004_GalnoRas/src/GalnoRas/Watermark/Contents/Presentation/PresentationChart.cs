namespace GalnoRas.Watermark.Contents.Presentation
{
    /// <summary>
    /// Represents chart on a slide.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class PresentationChart : PresentationBaseShape
	{
    }
}
