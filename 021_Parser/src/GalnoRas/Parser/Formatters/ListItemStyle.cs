namespace GalnoRas.Parser.Formatters
{
    /// <summary>
    /// List item style
    /// </summary>
    public enum ListItemStyle
    {
        /// <summary>
        /// Bullets
        /// </summary>
        Bullets,

        /// <summary>
        /// Numbers
        /// </summary>
        Numbers,

        /// <summary>
        /// Letters 
        /// </summary>
        Letters,

        /// <summary>
        /// Local letters depend on the language.
        /// </summary>
        LocalLetters
    }
}
