namespace GalnoRas.Conversion.Reporting
{
    /// <summary>
    /// Represents listener that  informs about conversion process progress.
    /// </summary>
    public interface IConverterListener
    {
        /// <summary>
        /// Informs that conversion process has been started.
        /// </summary>
        void Started();

        /// <summary>
        /// Informs about conversion process progress.
        /// </summary>
        /// <param name="current">Current position of progress bar.</param>
        void Progress(byte current);

        /// <summary>
        /// Informs that conversion process has been completed.
        /// </summary>
        void Completed();
    }
}
