/*
 * Loads a word-processing document through the ZenbeMex Document type, lists its tracked revisions
 * as RevisionInfo entries, applies accept or reject decisions to them and saves the result in the
 * format it was loaded from. GetRevisions yields one entry per revision group plus one per
 * ungrouped revision. Callers set Action on those entries and pass them back inside
 * ApplyRevisionOptions, where GetAction matches each live revision to an entry by its group. The
 * single-argument ApplyRevisionChanges writes back into the stream the document came from, through
 * a memory buffer; the other overloads write to a new file or to a caller's stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using ZenbeMex;

using RevisionType = ZenbeMex.RevisionType;

namespace GalnoRas.Comparison.Words.Revision
{
    /// <summary>
    /// The revision handler
    /// </summary>
    [ComVisible(false)]
    public class RevisionHandler : IDisposable
    {
        /// <summary>
        /// The loaded document and the stream it was read from; the Document constructor leaves
        /// sres null.
        /// </summary>
        private Document selOutDoc;
        private Stream sres;
        /// <summary>
        /// createdStream marks sres as owned by this handler so Dispose closes it; createdOutStream
        /// is a one-shot flag that the single-argument ApplyRevisionChanges sets for the Stream
        /// overload to read and clear.
        /// </summary>
        private bool createdStream, createdOutStream;

        /// <summary>
        /// Initializes a new instance of the <see cref="RevisionHandler" /> class.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        public RevisionHandler(string filePath) : this(ReturnStream(filePath), true)
        {
            // This runs after the owning constructor and marks the file stream as owned, so
            // Dispose closes it.
            createdStream = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RevisionHandler" /> class.
        /// </summary>
        /// <param name="file">The file.</param>
        public RevisionHandler(Stream file) : this(file, false)
        {
        }

        private RevisionHandler(Stream file, bool ownsStream)
        {
            // If loading fails and the stream was opened by ReturnStream, it is closed before
            // rethrowing, since the caller never receives a handler to dispose.
            try
            {
                this.selOutDoc = new Document(file);
            }
            catch
            {
                if (ownsStream)
                {
                    file.Close();
                }
                throw;
            }
            // sres is stored only after a successful load.
            this.sres = file;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RevisionHandler" /> class.
        /// </summary>
        /// <param name="document">The document.</param>
        internal RevisionHandler(Document document)
        {
            this.selOutDoc = document;
        }

        /// <summary>
        /// Closes the stream opened by this handler.
        /// </summary>
        public void Dispose()
        {
            // A stream passed in by the caller is left open; only one opened from a path is closed
            // here.
            if (createdStream)
            {
                this.sres.Close();
            }

            this.sres = null;
        }

        private static Stream ReturnStream(string filePath)
        {
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException();
            }

            // ReadWrite access lets the single-argument ApplyRevisionChanges later overwrite this
            // same file in place.
            return new FileStream(filePath, FileMode.Open, System.IO.FileAccess.ReadWrite);
        }

        /// <summary>
        /// Gets the revisions.
        /// </summary>
        public List<RevisionInfo> GetRevisions()
        {
            List<RevisionInfo> revisions = new List<RevisionInfo>();
            // Groups already reported. Null is never added, so every ungrouped revision gets its
            // own entry: for example, two revisions sharing group G and one ungrouped revision
            // give two G-less entries? No: they give one entry for G and one entry with null text
            // and null group.
            List<RevisionGroup> revisonGroups = new List<RevisionGroup>();
            if (this.selOutDoc != null)
            {
                for (int i = 0; i < this.selOutDoc.Revisions.Count; i++)
                {
                    if (!revisonGroups.Contains(this.selOutDoc.Revisions[i].Group))
                    {
                        if (this.selOutDoc.Revisions[i].Group != null)
                        {
                            revisonGroups.Add(this.selOutDoc.Revisions[i].Group);
                            RevisionInfo info = new RevisionInfo();
                            info.SetText(this.selOutDoc.Revisions[i].Group.Text);
                            info.SetAuthor(this.selOutDoc.Revisions[i].Group.Author);
                            info.SetRevisionGroup(this.selOutDoc.Revisions[i].Group);
                            info.SetType(this.selOutDoc.Revisions[i].Group.RevisionType);
                            info.Action = RevisionAction.None;
                            revisions.Add(info);
                        }
                        else
                        {
                            RevisionInfo info = new RevisionInfo();
                            // Ungrouped entries carry no text and a null group, so GetAction
                            // matches ungrouped revisions through Equals(null, null).
                            info.SetText(null);
                            info.SetAuthor(this.selOutDoc.Revisions[i].Author);
                            info.SetRevisionGroup(null);
                            info.SetType(this.selOutDoc.Revisions[i].RevisionType);
                            info.Action = RevisionAction.None;
                            revisions.Add(info);
                        }
                    }
                }
            }

            return revisions;
        }

        /// <summary>
        /// Applies the revision changes.
        /// </summary>
        /// <param name="changes">The changes.</param>
        public void ApplyRevisionChanges(ApplyRevisionOptions changes)
        {
            // The Stream overload reads this flag into closeOut and resets it, so it affects only
            // this one call.
            this.createdOutStream = true;
            this.ApplyRevisionChanges(sres, changes);
        }

        /// <summary>
        /// Applies the revision changes.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="changes">The changes.</param>
        public void ApplyRevisionChanges(string filePath, ApplyRevisionOptions changes)
        {
            // FileMode.Create creates the file or truncates an existing one; the finally block
            // closes it even if applying or saving throws.
            Stream outFile = new FileStream(filePath, FileMode.Create, System.IO.FileAccess.ReadWrite);
            try
            {
                this.ApplyRevisionChanges(outFile, changes);
            }
            finally
            {
                outFile.Close();
            }
        }

        /// <summary>
        /// Applies the revision changes.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="changes">The changes.</param>
        public void ApplyRevisionChanges(Stream document, ApplyRevisionOptions changes)
        {
            bool privateStream = false;
            bool closeOut = this.createdOutStream;
            this.createdOutStream = false;
            if (changes.CommonHandler == RevisionAction.None)
            {
                if (changes.Changes != null)
                {
                    // i advances only when nothing was done, because the loop relies on an
                    // accepted or rejected revision leaving the collection so that the next one
                    // moves into slot i.
                    for (int i = 0; i < this.selOutDoc.Revisions.Count;)
                    {
                        // Returns the first change whose group equals this revision's group, or
                        // null when Changes has no match.
                        RevisionInfo action = GetAction(this.selOutDoc.Revisions[i], changes);
                        if (action != null)
                        {
                            // A grouped move is handled as a whole by DoMoveType, which resolves
                            // every Moving revision of that group at once.
                            if (this.selOutDoc.Revisions[i].RevisionType == RevisionType.Moving && action.Action != RevisionAction.None && this.selOutDoc.Revisions[i].Group != null)
                            {
                                this.DoMoveType(this.selOutDoc.Revisions, action);
                            }
                            else
                            {
                                switch (action.Action)
                                {
                                    case RevisionAction.Accept:
                                        this.selOutDoc.Revisions[i].Accept();
                                        break;
                                    case RevisionAction.Reject:
                                        this.selOutDoc.Revisions[i].Reject();
                                        break;
                                    default:
                                        // Action None leaves the revision in place, so the index
                                        // must move on to avoid looping forever.
                                        i++;
                                        break;
                                }
                            }
                        }
                        else
                        {
                            i++;
                        }
                    }
                }
            }
            else
            {
                // Any non-None common handler overrides the per-entry Changes list entirely.
                this.AcceptOrRejectAll(changes.CommonHandler);
            }
            // Saving straight into the stream the document was loaded from is avoided; the output
            // goes to a MemoryStream first and is then copied over the truncated source.
            if (this.sres == document)
            {
                privateStream = true;
                document = new MemoryStream();
            }
            document.Position = 0;
            this.selOutDoc.Save(document, this.selOutDoc.OriginalLoadFormat);
            if (privateStream)
            {
                // Truncating first removes leftover bytes when the saved document is shorter than
                // the original content.
                this.sres.SetLength(0);
                document.Position = 0;
                this.sres.Position = 0;
                DocumentFormats.CopyStream(document, this.sres);
            }
            if (closeOut)
            {
                // From the single-argument overload, document is by now the MemoryStream buffer,
                // so sres stays open until Dispose.
                document.Close();
            }
        }

        internal void AcceptOrRejectAll(RevisionAction action)
        {
            if (action == RevisionAction.Accept)
            {
                // Any action other than Accept, including None, rejects every revision.
                this.selOutDoc.Revisions.AcceptAll();
            }
            else
            {
                this.selOutDoc.Revisions.RejectAll();
            }
        }

        private static RevisionInfo GetAction(ZenbeMex.Revision revision, ApplyRevisionOptions changes)
        {
            RevisionInfo groupAction = null;
            foreach (RevisionInfo change in changes.Changes)
            {
                // Equals handles null on either side, so an ungrouped revision matches the first
                // change whose group is null.
                if (Equals(revision.Group, change.GetRevisionGroup()))
                {
                    groupAction = change;
                    break;
                }
            }
            return groupAction;
        }

        private void DoMoveType(RevisionCollection revisions, RevisionInfo action)
        {
            // Walks backwards so that removing a revision does not shift the ones still to be
            // visited.
            for (int i = this.selOutDoc.Revisions.Count - 1; i >= 0; --i)
            {
                // Accepting or rejecting one revision can drop more than one entry from the
                // collection, leaving i past the end; such indexes are skipped.
                if (i >= this.selOutDoc.Revisions.Count)
                {
                    continue;
                }

                if (this.selOutDoc.Revisions[i].Group != null)
                {
                    // revisions is the same collection as selOutDoc.Revisions, so both checks look
                    // at the same revision.
                    if (Equals(this.selOutDoc.Revisions[i].Group, action.GetRevisionGroup()) && revisions[i].RevisionType == RevisionType.Moving)
                    {
                        switch (action.Action)
                        {
                            case RevisionAction.Accept:
                                this.selOutDoc.Revisions[i].Accept();
                                break;
                            case RevisionAction.Reject:
                                this.selOutDoc.Revisions[i].Reject();
                                break;
                        }
                    }
                }
            }
        }
    }
}
