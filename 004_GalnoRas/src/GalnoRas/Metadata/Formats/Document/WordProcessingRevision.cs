/*
 * Holds one revision's author, time and type in a CustomPackage under keys prefixed "Revision".
 * Public getters read those keys, while the matching setters are internal, so only code in the
 * same assembly can fill a revision.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;
using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Document
{
    /// <summary>
    /// Represents document revision properties of Microsoft Word documents.
    /// </summary>
    [ComVisible(false)]
    public sealed class WordProcessingRevision : CustomPackage
    {
        public string Author
        {
            get { return GetValue("RevisionAuthor").ToClass<String>(); }
        }

        internal void SetAuthor(string author)
        {
            SetValue("RevisionAuthor", (object)author);
        }

        /// <summary>
        /// Passing DateTime.MinValue to ToStruct gives this getter a plain DateTime rather than the
        /// nullable kind the document package uses.
        /// </summary>
        public DateTime DateTime
        {
            get { return GetValue("RevisionDateTime").ToStruct<DateTime>(DateTime.MinValue); }
        }

        internal void SetDateTime(DateTime dateTime)
        {
            SetValue("RevisionDateTime", (object)dateTime);
        }

        /// <summary>
        /// The type is stored as its int value and cast back to the enum on read, with 0 passed to
        /// ToStruct.
        /// </summary>
        public WordProcessingRevisionType RevisionType
        {
            get { return (WordProcessingRevisionType)GetValue("RevisionType").ToStruct<int>(0); }
        }

        internal void SetRevisionType(WordProcessingRevisionType revisionType)
        {
            SetValue("RevisionType", (object)(int)revisionType);
        }
    }
}
