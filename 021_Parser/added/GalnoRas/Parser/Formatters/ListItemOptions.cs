namespace GalnoRas.Parser.Formatters
{
    public sealed partial class ListItemOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListItemOptions"/> class for the top level of a list.
        /// </summary>
        /// <param name="style">The style.</param>
        public ListItemOptions(ListItemStyle style)
            : this(style, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListItemOptions"/> class with a bullet, no prefix and a dot after each number.
        /// </summary>
        /// <param name="style">The style.</param>
        /// <param name="depth">The depth.</param>
        public ListItemOptions(ListItemStyle style, int depth)
            : this(style, depth, '\u2022', string.Empty, ".")
        {
        }
    }
}
