namespace ZenbeMex.Layout
{
    /// <summary>
    /// Specifies whether to restart section numbering for continuous sections.
    /// </summary>
    public enum ContinuosSectionRestart
    {
        /// <summary>
        /// The section will always restart numbering.
        /// </summary>
        Always = 0,

        /// <summary>
        /// The section will restart numbering only when it starts from a new page.
        /// </summary>
        FromNewPageOnly = 1
    }
}
