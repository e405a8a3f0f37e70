/*
 * Read-only summary metadata of a drawing: text fields, total editing time as a TimeSpan, and
 * creation and modification timestamps as DateTime values. Only getters are declared, so each
 * implementer decides how the values are filled.
 */
namespace ZenviNor.FileFormats.Cad.CadObjects
{
    using System;

    [global::System.Runtime.InteropServices.ComVisible(false)]
    public interface ISummaryInfo
    {
        string Title { get; }

        string Subject { get; }

        string Author { get; }

        string Keywords { get; }

        string Comments { get; }

        string LastSavedBy { get; }

        /// <summary>
        /// RevisionNumber is declared as a string, not as a numeric type.
        /// </summary>
        string RevisionNumber { get; }

        string HyperlinkBase { get; }

        TimeSpan EditingTime { get; }

        DateTime CreateDateTime { get; }

        DateTime ModifiedDateTime { get; }
    }
}
