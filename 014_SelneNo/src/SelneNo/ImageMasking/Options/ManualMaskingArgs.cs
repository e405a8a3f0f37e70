namespace SelneNo.ImageMasking.Options
{
    /// <summary>
    /// The manual method parameter class.
    /// </summary>
    public class ManualMaskingArgs : IMaskingArgs
    {
        private GraphicsPath m_mask;

        /// <summary>
        /// May stay null; the value is stored as given, without validation.
        /// </summary>
        public GraphicsPath Mask
        {
            get { return m_mask; }
            set { m_mask = value; }
        }
    }
}
