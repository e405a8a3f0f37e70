namespace ZenviNor.FileFormats.Cgm
{
    /// <summary>
    /// Clear text writer interface used to save to clear text CGM files
    /// </summary>
    public interface IClearTextWriter
    {
        /// <summary>
        /// Custom line writer
        /// </summary>
        /// <param name="line"></param>
        void WriteLine(string line);

        /// <summary>
        /// Writes text
        /// </summary>
        /// <param name="text"></param>
        void Write(string text);

        /// <summary>
        /// Writes custom message
        /// </summary>
        /// <param name="message"></param>
        void Info(string message);
    }
}
