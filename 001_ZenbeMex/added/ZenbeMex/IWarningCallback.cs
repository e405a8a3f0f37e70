namespace ZenbeMex
{
    /// <summary>
    /// Receives the warnings the readers and writers issue while a document is loaded or saved.
    /// </summary>
    public interface IWarningCallback
    {
        void Warning(WarningInfo info);
    }

    /// <summary>
    /// One warning: its type, the module or format that issued it, and its description.
    /// </summary>
    public class WarningInfo
    {
        internal WarningInfo(WarningType warningType, WarningSource source, string description)
        {
            WarningType = warningType;
            Source = source;
            Description = description;
        }

        public WarningType WarningType { get; private set; }

        public WarningSource Source { get; private set; }

        public string Description { get; private set; }
    }
}
