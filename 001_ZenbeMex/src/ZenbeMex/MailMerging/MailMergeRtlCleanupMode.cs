using System;

namespace ZenbeMex.MailMerging
{
    /// <summary>
    /// Specifies what RTL formatting mark should be removed after mail merge
    /// when <see cref="MailMergeCleanupOptions" /> contains <see cref="F:ZenbeMex.MailMerging.MailMergeCleanupOptions.RemoveMsWordRtlFormatting" />.
    /// </summary>
    [Obsolete("This enum is obsolete.")]
    public enum MailMergeRtlCleanupMode
    {
        /// <summary>
        /// Don't remove any RTL formatting mark.
        /// </summary>
        DontRemove,
        /// <summary>
        /// Remove all RTL formatting marks.
        /// </summary>
        RemoveAll,
        /// <summary>
        /// Remove RTL formatting marks if the executor was executed in LTR document.
        /// </summary>
        RemoveForLtrText,
    }
}
