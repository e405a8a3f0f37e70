namespace GalnoRas.Parser.Legacy.Formatters.Plain
{
    using System;

    /// <summary>
    ///   Plain text converter
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class PlainDocumentFormatter : DocumentFormatter
    {
        #region Fields

        /// <summary>
        /// The frame kind applied to every table formatter this factory creates.
        /// </summary>
        private readonly PlainTableFrame frame;

        #endregion

        #region Constructors

        /// <summary>
        ///   Initializes a new instance of the <see cref="PlainDocumentFormatter"/> class.
        /// </summary>
        /// <param name="frame">
        ///   The border type
        /// </param>
        public PlainDocumentFormatter(PlainTableFrame frame)
            : base(false)
        {
            this.frame = frame;
        }

        #endregion

        /// <summary>
        ///   Creates the list converter
        /// </summary>
        /// <returns>
        ///   The <see cref="ListFormatter"/>.
        /// </returns>
        public override ListFormatter CreateListFormatter()
        {
            return new PlainListFormatter();
        }

        /// <summary>
        ///   Creates the table converter
        /// </summary>
        /// <returns>
        ///   The <see cref="TableFormatter"/>.
        /// </returns>
        public override TableFormatter CreateTableFormatter()
        {
            // Each table formatter gets the frame passed to this factory's constructor.
            var render = new PlainTableFormatter(frame);
            return render;
        }

        /// <summary>
        ///   Creates the text converter
        /// </summary>
        /// <returns>
        ///   The <see cref="TextFormatter"/>.
        /// </returns>
        public override TextFormatter CreateTextFormatter()
        {
            return new PlainTextFormatter();
        }
    }
}
