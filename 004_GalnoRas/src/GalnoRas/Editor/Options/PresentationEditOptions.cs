namespace GalnoRas.Editor.Options
{
    /// <summary>
    /// SlideNumber is unchecked and starts at 0. Hidden slides stay excluded unless
    /// ShowHiddenSlides is set.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class PresentationEditOptions : IEditOptions
    {
        /// <summary>
        /// Gets or sets the slide number.
        /// </summary>
        public int SlideNumber { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the hidden slides should be included when opening the Presentation file.
        /// </summary>
        public bool ShowHiddenSlides { get; set; }
    }
}
