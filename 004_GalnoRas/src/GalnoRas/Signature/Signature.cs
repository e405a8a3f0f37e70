/*
 * Wraps one loaded document (from a stream or a file path) and exposes public signing, verifying,
 * searching, preview, document-info, update and delete calls. Each public call builds an options
 * or signature collection and forwards it, with the loaded SignatureDocument, the stored
 * LoadOptions and, for writes, a SignatureSaver, to a shared executor. The executor checks the
 * document is non-empty, gets a handler from HandlerFactory, runs the operation, and always calls
 * FinishLoad afterwards. Password exceptions from several document libraries become
 * IncorrectPasswordException or PasswordRequiredException, and other failures are wrapped in
 * GalnoRasSignatureException. Nine events use lock-free compare-and-swap accessors so handlers can
 * be attached from several threads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;
namespace GalnoRas.Signature
{
    /// <summary>
    /// Represents a digital signed or unsigned document.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public partial class Signature : IDisposable
    {
        /// <summary>
        /// Settings chosen in Initialize; used for logging, directory creation, file checks and
        /// handler construction throughout the instance's life.
        /// </summary>
        private SignatureSettings settings;
        /// <summary>
        /// Load options from the constructor; reused by every operation and read by
        /// ThrowPasswordError to decide which password exception to throw.
        /// </summary>
        private LoadOptions loadOptions;
        /// <summary>
        /// The document opened in Initialize; every public operation runs against this single
        /// instance, and Dispose releases its stream.
        /// </summary>
        private SignatureDocument signatureDocument;
        /// <summary>
        /// Saver stored by SetActiveSave; the Sign overloads replace it on every call, and Update
        /// and Delete pass whatever saver is currently stored to ExecuteOperation.
        /// </summary>
        private SignatureSaver activeSave;

        /// <summary>
        /// Gets global settings.
        /// </summary>
        /// <returns>Returns settings</returns>
        internal SignatureSettings GetSettings() { return this.settings; }
        /// <summary>
        /// Private so settings can only change through Initialize, which runs once per constructor
        /// call.
        /// </summary>
        private void SetSettings(SignatureSettings value) { this.settings = value; }
        /// <summary>
        /// Gets loading options.
        /// </summary>
        internal LoadOptions GetLoadOptions() { return this.loadOptions; }
        /// <summary>
        /// Private so load options can only change through Initialize.
        /// </summary>
        private void SetLoadOptions(LoadOptions value) { this.loadOptions = value; }
        /// <summary>
        /// Gets or sets SignStarted event that will be emited when Sign operation is being started
        /// </summary>        
        public event ProcessStartEventHandler SignStarted
        {
            // Lock-free add: reads the current handler list, builds a combined list, and stores it
            // only if the field still holds what was read; otherwise the loop retries with the
            // newer value.
            add
            {
                // Snapshot of the current invocation list; delegates are immutable, so combining
                // never alters this snapshot.
                ProcessStartEventHandler localsignStarted = this._signStarted;
                ProcessStartEventHandler altsignStarted;
                do
                {
                    altsignStarted = localsignStarted;
                    // Delegate.Combine with a null list returns the handler itself, so the first
                    // subscriber needs no special case.
                    ProcessStartEventHandler setsignStarted = (ProcessStartEventHandler)System.Delegate.Combine(altsignStarted, value);
                    // CompareExchange returns the value the field held before the call. If it
                    // equals the snapshot, the swap succeeded; if another thread added or removed
                    // a handler in between, the returned newer list differs and the loop rebuilds
                    // from it. Example: threads A and B both read null, A stores A's handler
                    // first, B's exchange returns A's handler, B loops and stores A plus B.
                    localsignStarted = System.Threading.Interlocked.CompareExchange(ref this._signStarted, setsignStarted, altsignStarted);
                }
                while (localsignStarted != altsignStarted);
            }
            // Lock-free remove using the same compare-and-swap retry as add.
            remove
            {
                ProcessStartEventHandler localsignStarted = this._signStarted;
                ProcessStartEventHandler altsignStarted;
                do
                {
                    altsignStarted = localsignStarted;
                    // Delegate.Remove drops the last matching occurrence; if the handler is absent
                    // the list comes back unchanged and the exchange still succeeds, and removing
                    // the only handler leaves null.
                    ProcessStartEventHandler setsignStarted = (ProcessStartEventHandler)System.Delegate.Remove(altsignStarted, value);
                    localsignStarted = System.Threading.Interlocked.CompareExchange(ref this._signStarted, setsignStarted, altsignStarted);
                }
                while (localsignStarted != altsignStarted);
            }
        }
        /// <summary>
        /// Backing delegate for SignStarted; null when nobody is subscribed, which RaiseSignStarted
        /// checks before invoking.
        /// </summary>
        private ProcessStartEventHandler _signStarted;

        /// <summary>
        /// Gets or sets SignProgress event that will be emited when Sign operation is in progress
        /// </summary>        
        public event ProcessProgressEventHandler SignProgress
        {
            // Same compare-and-swap add as SignStarted, on the progress delegate.
            add
            {
                ProcessProgressEventHandler localsignProgress = this._signProgress;
                ProcessProgressEventHandler altsignProgress;
                do
                {
                    altsignProgress = localsignProgress;
                    ProcessProgressEventHandler setsignProgress = (ProcessProgressEventHandler)System.Delegate.Combine(altsignProgress, value);
                    localsignProgress = System.Threading.Interlocked.CompareExchange(ref this._signProgress, setsignProgress, altsignProgress);
                }
                while (localsignProgress != altsignProgress);
            }
            // Same compare-and-swap remove as SignStarted, on the progress delegate.
            remove
            {
                ProcessProgressEventHandler localsignProgress = this._signProgress;
                ProcessProgressEventHandler altsignProgress;
                do
                {
                    altsignProgress = localsignProgress;
                    ProcessProgressEventHandler setsignProgress = (ProcessProgressEventHandler)System.Delegate.Remove(altsignProgress, value);
                    localsignProgress = System.Threading.Interlocked.CompareExchange(ref this._signProgress, setsignProgress, altsignProgress);
                }
                while (localsignProgress != altsignProgress);
            }
        }
        /// <summary>
        /// Backing delegate for SignProgress; null until a handler is added.
        /// </summary>
        private ProcessProgressEventHandler _signProgress;

        /// <summary>
        /// Gets or sets SignCompleted event that will be emited when Sign operation is completed.
        /// </summary>        
        public event ProcessCompleteEventHandler SignCompleted
        {
            // Same compare-and-swap add as SignStarted, on the completion delegate.
            add
            {
                ProcessCompleteEventHandler localsignCompleted = this._signCompleted;
                ProcessCompleteEventHandler altsignCompleted;
                do
                {
                    altsignCompleted = localsignCompleted;
                    ProcessCompleteEventHandler setsignCompleted = (ProcessCompleteEventHandler)System.Delegate.Combine(altsignCompleted, value);
                    localsignCompleted = System.Threading.Interlocked.CompareExchange(ref this._signCompleted, setsignCompleted, altsignCompleted);
                }
                while (localsignCompleted != altsignCompleted);
            }
            // Same compare-and-swap remove as SignStarted, on the completion delegate.
            remove
            {
                ProcessCompleteEventHandler localsignCompleted = this._signCompleted;
                ProcessCompleteEventHandler altsignCompleted;
                do
                {
                    altsignCompleted = localsignCompleted;
                    ProcessCompleteEventHandler setsignCompleted = (ProcessCompleteEventHandler)System.Delegate.Remove(altsignCompleted, value);
                    localsignCompleted = System.Threading.Interlocked.CompareExchange(ref this._signCompleted, setsignCompleted, altsignCompleted);
                }
                while (localsignCompleted != altsignCompleted);
            }
        }

        /// <summary>
        /// Always passes this instance as sender; the sender argument is not forwarded. Nothing
        /// happens when no handler is attached.
        /// </summary>
        internal void RaiseSignStarted(Signature sender, ProcessStartEventArgs e) { if (this._signStarted != null) this._signStarted(this, e); }
        /// <summary>
        /// Same pattern as RaiseSignStarted: null check, then invoke with this as sender.
        /// </summary>
        internal void RaiseSignProgress(Signature sender, ProcessProgressEventArgs e) { if (this._signProgress != null) this._signProgress(this, e); }
        /// <summary>
        /// Same pattern as RaiseSignStarted for the completion event.
        /// </summary>
        internal void RaiseSignCompleted(Signature sender, ProcessCompleteEventArgs e) { if (this._signCompleted != null) this._signCompleted(this, e); }
        /// <summary>
        /// Backing delegate for SignCompleted, declared after the raise methods that read it.
        /// </summary>
        private ProcessCompleteEventHandler _signCompleted;

        /// <summary>
        /// Gets or sets VerifyStarted event that will be emited when Verifything operation is being started
        /// </summary>        
        public event ProcessStartEventHandler VerifyStarted
        {
            // Same compare-and-swap add as SignStarted, for the verify start delegate.
            add
            {
                ProcessStartEventHandler localverifyStarted = this._verifyStarted;
                ProcessStartEventHandler altverifyStarted;
                do
                {
                    altverifyStarted = localverifyStarted;
                    ProcessStartEventHandler setverifyStarted = (ProcessStartEventHandler)System.Delegate.Combine(altverifyStarted, value);
                    localverifyStarted = System.Threading.Interlocked.CompareExchange(ref this._verifyStarted, setverifyStarted, altverifyStarted);
                }
                while (localverifyStarted != altverifyStarted);
            }
            // Same compare-and-swap remove as SignStarted.
            remove
            {
                ProcessStartEventHandler localverifyStarted = this._verifyStarted;
                ProcessStartEventHandler altverifyStarted;
                do
                {
                    altverifyStarted = localverifyStarted;
                    ProcessStartEventHandler setverifyStarted = (ProcessStartEventHandler)System.Delegate.Remove(altverifyStarted, value);
                    localverifyStarted = System.Threading.Interlocked.CompareExchange(ref this._verifyStarted, setverifyStarted, altverifyStarted);
                }
                while (localverifyStarted != altverifyStarted);
            }
        }
        /// <summary>
        /// Backing delegate for VerifyStarted; null until subscribed.
        /// </summary>
        private ProcessStartEventHandler _verifyStarted;

        /// <summary>
        /// Gets or sets VerifyProgress event that will be emited when Verifything operation is in progress
        /// </summary>        
        public event ProcessProgressEventHandler VerifyProgress
        {
            // Same compare-and-swap add as SignStarted.
            add
            {
                ProcessProgressEventHandler localverifyProgress = this._verifyProgress;
                ProcessProgressEventHandler altverifyProgress;
                do
                {
                    altverifyProgress = localverifyProgress;
                    ProcessProgressEventHandler setverifyProgress = (ProcessProgressEventHandler)System.Delegate.Combine(altverifyProgress, value);
                    localverifyProgress = System.Threading.Interlocked.CompareExchange(ref this._verifyProgress, setverifyProgress, altverifyProgress);
                }
                while (localverifyProgress != altverifyProgress);
            }
            // Same compare-and-swap remove as SignStarted.
            remove
            {
                ProcessProgressEventHandler localverifyProgress = this._verifyProgress;
                ProcessProgressEventHandler altverifyProgress;
                do
                {
                    altverifyProgress = localverifyProgress;
                    ProcessProgressEventHandler setverifyProgress = (ProcessProgressEventHandler)System.Delegate.Remove(altverifyProgress, value);
                    localverifyProgress = System.Threading.Interlocked.CompareExchange(ref this._verifyProgress, setverifyProgress, altverifyProgress);
                }
                while (localverifyProgress != altverifyProgress);
            }
        }
        /// <summary>
        /// Backing delegate for VerifyProgress.
        /// </summary>
        private ProcessProgressEventHandler _verifyProgress;


        /// <summary>
        /// Gets or sets VerifyCompleted event that will be emited when Verifything operation is completed.
        /// </summary>        
        public event ProcessCompleteEventHandler VerifyCompleted
        {
            // Same compare-and-swap add as SignStarted.
            add
            {
                ProcessCompleteEventHandler localverifyCompleted = this._verifyCompleted;
                ProcessCompleteEventHandler altverifyCompleted;
                do
                {
                    altverifyCompleted = localverifyCompleted;
                    ProcessCompleteEventHandler setverifyCompleted = (ProcessCompleteEventHandler)System.Delegate.Combine(altverifyCompleted, value);
                    localverifyCompleted = System.Threading.Interlocked.CompareExchange(ref this._verifyCompleted, setverifyCompleted, altverifyCompleted);
                }
                while (localverifyCompleted != altverifyCompleted);
            }
            // Same compare-and-swap remove as SignStarted.
            remove
            {
                ProcessCompleteEventHandler localverifyCompleted = this._verifyCompleted;
                ProcessCompleteEventHandler altverifyCompleted;
                do
                {
                    altverifyCompleted = localverifyCompleted;
                    ProcessCompleteEventHandler setverifyCompleted = (ProcessCompleteEventHandler)System.Delegate.Remove(altverifyCompleted, value);
                    localverifyCompleted = System.Threading.Interlocked.CompareExchange(ref this._verifyCompleted, setverifyCompleted, altverifyCompleted);
                }
                while (localverifyCompleted != altverifyCompleted);
            }
        }
        /// <summary>
        /// As with the sign raisers, sender is replaced by this when invoking.
        /// </summary>
        internal void RaiseVerifyStarted(object sender, ProcessStartEventArgs e) { if (this._verifyStarted != null) this._verifyStarted(this, e); }
        internal void RaiseVerifyProgress(object sender, ProcessProgressEventArgs e) { if (this._verifyProgress != null) this._verifyProgress(this, e); }
        internal void RaiseVerifyCompleted(object sender, ProcessCompleteEventArgs e) { if (this._verifyCompleted != null) this._verifyCompleted(this, e); }
        /// <summary>
        /// Backing delegate for VerifyCompleted.
        /// </summary>
        private ProcessCompleteEventHandler _verifyCompleted;

        /// <summary>
        /// Gets or sets SearchStarted event that will be emited when Searching operation is being started
        /// </summary>        
        public event ProcessStartEventHandler SearchStarted
        {
            // Same compare-and-swap add as SignStarted.
            add
            {
                ProcessStartEventHandler localsearchStarted = this._searchStarted;
                ProcessStartEventHandler altsearchStarted;
                do
                {
                    altsearchStarted = localsearchStarted;
                    ProcessStartEventHandler setsearchStarted = (ProcessStartEventHandler)System.Delegate.Combine(altsearchStarted, value);
                    localsearchStarted = System.Threading.Interlocked.CompareExchange(ref this._searchStarted, setsearchStarted, altsearchStarted);
                }
                while (localsearchStarted != altsearchStarted);
            }
            // Same compare-and-swap remove as SignStarted.
            remove
            {
                ProcessStartEventHandler localsearchStarted = this._searchStarted;
                ProcessStartEventHandler altsearchStarted;
                do
                {
                    altsearchStarted = localsearchStarted;
                    ProcessStartEventHandler setsearchStarted = (ProcessStartEventHandler)System.Delegate.Remove(altsearchStarted, value);
                    localsearchStarted = System.Threading.Interlocked.CompareExchange(ref this._searchStarted, setsearchStarted, altsearchStarted);
                }
                while (localsearchStarted != altsearchStarted);
            }
        }
        /// <summary>
        /// Backing delegate for SearchStarted.
        /// </summary>
        private ProcessStartEventHandler _searchStarted;

        /// <summary>
        /// Gets or sets SearchProgress event that will be emited when Searching operation is in progress
        /// </summary>        
        public event ProcessProgressEventHandler SearchProgress
        {
            // Same compare-and-swap add as SignStarted.
            add
            {
                ProcessProgressEventHandler localsearchProgress = this._searchProgress;
                ProcessProgressEventHandler altsearchProgress;
                do
                {
                    altsearchProgress = localsearchProgress;
                    ProcessProgressEventHandler setsearchProgress = (ProcessProgressEventHandler)System.Delegate.Combine(altsearchProgress, value);
                    localsearchProgress = System.Threading.Interlocked.CompareExchange(ref this._searchProgress, setsearchProgress, altsearchProgress);
                }
                while (localsearchProgress != altsearchProgress);
            }
            // Same compare-and-swap remove as SignStarted.
            remove
            {
                ProcessProgressEventHandler localsearchProgress = this._searchProgress;
                ProcessProgressEventHandler altsearchProgress;
                do
                {
                    altsearchProgress = localsearchProgress;
                    ProcessProgressEventHandler setsearchProgress = (ProcessProgressEventHandler)System.Delegate.Remove(altsearchProgress, value);
                    localsearchProgress = System.Threading.Interlocked.CompareExchange(ref this._searchProgress, setsearchProgress, altsearchProgress);
                }
                while (localsearchProgress != altsearchProgress);
            }
        }
        /// <summary>
        /// Backing delegate for SearchProgress.
        /// </summary>
        private ProcessProgressEventHandler _searchProgress;


        /// <summary>
        /// Gets or sets SearchCompleted event that will be emited when Searching operation is completed.
        /// </summary>        
        public event ProcessCompleteEventHandler SearchCompleted
        {
            // Same compare-and-swap add as SignStarted.
            add
            {
                ProcessCompleteEventHandler localsearchCompleted = this._searchCompleted;
                ProcessCompleteEventHandler altsearchCompleted;
                do
                {
                    altsearchCompleted = localsearchCompleted;
                    ProcessCompleteEventHandler setsearchCompleted = (ProcessCompleteEventHandler)System.Delegate.Combine(altsearchCompleted, value);
                    localsearchCompleted = System.Threading.Interlocked.CompareExchange(ref this._searchCompleted, setsearchCompleted, altsearchCompleted);
                }
                while (localsearchCompleted != altsearchCompleted);
            }
            // Same compare-and-swap remove as SignStarted.
            remove
            {
                ProcessCompleteEventHandler localsearchCompleted = this._searchCompleted;
                ProcessCompleteEventHandler altsearchCompleted;
                do
                {
                    altsearchCompleted = localsearchCompleted;
                    ProcessCompleteEventHandler setsearchCompleted = (ProcessCompleteEventHandler)System.Delegate.Remove(altsearchCompleted, value);
                    localsearchCompleted = System.Threading.Interlocked.CompareExchange(ref this._searchCompleted, setsearchCompleted, altsearchCompleted);
                }
                while (localsearchCompleted != altsearchCompleted);
            }
        }
        /// <summary>
        /// Search raisers follow the same null-check-then-invoke pattern, passing this as sender.
        /// </summary>
        internal void RaiseSearchStarted(object sender, ProcessStartEventArgs e) { if (this._searchStarted != null) this._searchStarted(this, e); }
        internal void RaiseSearchProgress(object sender, ProcessProgressEventArgs e) { if (this._searchProgress != null) this._searchProgress(this, e); }
        internal void RaiseSearchCompleted(object sender, ProcessCompleteEventArgs e) { if (this._searchCompleted != null) this._searchCompleted(this, e); }
        /// <summary>
        /// Backing delegate for SearchCompleted.
        /// </summary>
        private ProcessCompleteEventHandler _searchCompleted;

        /// <summary>
        /// Initializes a new instance of the <see cref="Signature"/> class.
        /// </summary>
        /// <param name="document">Digital signed or unsigned document.</param>
        /// <param name="loadOptions">Load document options.</param>
        /// <param name="settings">Signature settings.</param>
        public Signature(Stream document, LoadOptions loadOptions, SignatureSettings settings)
        {
            // All three arguments are required here, so Initialize's null fallback for settings is
            // never reached from this constructor.
            if (document == null) throw new ArgumentNullException("document");
            if (loadOptions == null) throw new ArgumentNullException("loadOptions");
            if (settings == null) throw new ArgumentNullException("settings");
            // An empty path is passed because Initialize picks the stream branch whenever the
            // stream is non-null.
            Initialize(document, string.Empty, loadOptions, settings);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Signature"/> class.
        /// </summary>
        /// <param name="filePath">Digital signed or unsigned document.</param>
        /// <param name="loadOptions">Load document options.</param>
        /// <param name="settings">Signature settings.</param>
        public Signature(string filePath, LoadOptions loadOptions, SignatureSettings settings)
        {
            // Both null and empty paths are rejected, each with ArgumentNullException.
            if (string.IsNullOrEmpty(filePath)) throw new ArgumentNullException("filePath");
            if (loadOptions == null) throw new ArgumentNullException("loadOptions");
            if (settings == null) throw new ArgumentNullException("settings");
            // A null stream sends Initialize down the file branch, which checks that the file
            // exists before loading it.
            Initialize(null, filePath, loadOptions, settings);
        }

        /// <summary>
        /// Signs a docuemnt.
        /// </summary>
        /// <param name="document">Stream to digital sign.</param>
        /// <param name="signOptions">Digital signature configuration, contains options (text to draw, position, page number and etc).</param>
        /// <returns>Returns signed stream.</returns>
        public SignResult Sign(Stream document, SignOptions signOptions)
        {
            // Stream targets use SaveOptions built with the false argument, while the file
            // overloads use the parameterless constructor.
            SaveOptions saveOptions = new SaveOptions(false);

            // Forwards to the single-options stream overload, which wraps the options in a
            // one-item list.
            return Sign(document, signOptions, saveOptions);
        }

        /// <summary>
        /// Signs a docuemnt.
        /// </summary>
        /// <param name="document">Stream to digital sign.</param>
        /// <param name="signOptions">Digital signature configuration, contains options (text to draw, position, page number and etc).</param>
        /// <param name="saveOptions">Save document options.</param>
        /// <returns>Returns signed stream.</returns>
        public SignResult Sign(Stream document, SignOptions signOptions, SaveOptions saveOptions)
        {
            var signOptionsList = new List<SignOptions>();
            signOptionsList.Add(signOptions);

            // Every stream overload ends in the list-plus-SaveOptions overload, so output setup
            // happens in one place.
            return Sign(document, signOptionsList, saveOptions);
        }

        /// <summary>
        /// Signs a docuemnt.
        /// </summary>
        /// <param name="document">Stream to digital sign.</param>
        /// <param name="signOptionsList">Digital signature configuration, contains options (text to draw, position, page number and etc).</param>
        /// <returns>Returns signed stream.</returns>
        public SignResult Sign(Stream document, List<SignOptions> signOptionsList)
        {
            SaveOptions saveOptions = new SaveOptions(false);

            // Same default SaveOptions(false) as the single-options stream overload.
            return Sign(document, signOptionsList, saveOptions);
        }

        /// <summary>
        /// Signs a docuemnt.
        /// </summary>
        /// <param name="document">Stream to digital sign.</param>
        /// <param name="signOptionsList">Digital signature configuration, contains options (text to draw, position, page number and etc).</param>
        /// <param name="saveOptions">Save document options.</param>
        /// <returns>Returns signed stream.</returns>
        public SignResult Sign(Stream document, List<SignOptions> signOptionsList, SaveOptions saveOptions)
        {
            // Marks the options for stream output before the saver reads them, so the saver is
            // created with the output mode already set.
            saveOptions.SetOutputSettings(OutputSettings.Stream);
            // Replaces any saver from an earlier Sign call; later Update and Delete calls use this
            // new saver.
            this.SetActiveSave(new SignatureSaver(this.GetDocument(), document, this.GetSettings(), saveOptions));
            // The stored saver is read back and passed on, so the Sign executor and the stored
            // field refer to the same saver object.
            return this.Sign(this.GetDocument(), this.GetActiveSave(), new SignOptionsCollection(signOptionsList), this.GetLoadOptions(), saveOptions);
        }

        /// <summary>
        /// Signs a docuemnt.
        /// </summary>
        /// <param name="filePath">File name to digital sign.</param>
        /// <param name="signOptions">Digital signature configuration, contains options (text to draw, position, page number and etc).</param>
        /// <returns>Returns signed file name.</returns>
        public SignResult Sign(string filePath, SignOptions signOptions)
        {
            // File targets default to parameterless SaveOptions.
            SaveOptions saveOptions = new SaveOptions();

            return Sign(filePath, signOptions, saveOptions);
        }

        /// <summary>
        /// Signs a docuemnt.
        /// </summary>
        /// <param name="filePath">File name to digital sign.</param>
        /// <param name="signOptions">Digital signature configuration, contains options (text to draw, position, page number and etc).</param>
        /// <param name="saveOptions">Save document options.</param>
        /// <returns>Returns signed file name.</returns>
        public SignResult Sign(string filePath, SignOptions signOptions, SaveOptions saveOptions)
        {
            var signOptionsList = new List<SignOptions>();
            signOptionsList.Add(signOptions);

            // Wraps the single options in a one-item list and continues in the
            // list-plus-SaveOptions file overload.
            return Sign(filePath, signOptionsList, saveOptions);
        }

        /// <summary>
        /// Signs a docuemnt.
        /// </summary>
        /// <param name="filePath">File name to digital sign.</param>
        /// <param name="signOptionsList">Digital signature configuration, contains options (text to draw, position, page number and etc).</param>
        /// <returns>Returns signed file name.</returns>
        public SignResult Sign(string filePath, List<SignOptions> signOptionsList)
        {
            // Shortcut to the full file overload with fresh default save options.
            return Sign(filePath, signOptionsList, new SaveOptions());
        }

        /// <summary>
        /// Signs a docuemnt.
        /// </summary>
        /// <param name="filePath">File name to digital sign.</param>
        /// <param name="signOptionsList">Digital signature configuration, contains options (text to draw, position, page number and etc).</param>
        /// <param name="saveOptions">Save document options.</param>
        /// <returns>Returns signed file name.</returns>
        public SignResult Sign(string filePath, List<SignOptions> signOptionsList, SaveOptions saveOptions)
        {
            // Only the path and save options are checked here; the options list goes straight into
            // SignOptionsCollection.
            if (string.IsNullOrEmpty(filePath)) throw new ArgumentNullException("filePath");
            if (saveOptions == null) throw new ArgumentNullException("saveOptions");

            // The parent directory is created before the saver is built for the same path.
            FileHelper3.CreateParentDirectory(this.GetSettings(), filePath);
            // Marks the options for file output before they reach the new saver.
            saveOptions.SetOutputSettings(OutputSettings.File);
            // The saver is bound to the target path, and storing it makes later Update and Delete
            // calls use the same target.
            this.SetActiveSave(new SignatureSaver(this.GetDocument(), filePath, this.GetSettings(), saveOptions));
            SignOptionsCollection signOptionsCollection = new SignOptionsCollection(signOptionsList);

            // Same executor as the stream path; only the saver's destination differs.
            return this.Sign(this.GetDocument(), this.GetActiveSave(), signOptionsCollection, this.GetLoadOptions(), saveOptions);
        }

        /// <summary>
        /// Verifies a docuemnt.
        /// </summary>
        /// <param name="verifyOptions">Digital signature configuration, contains options (text to draw, position, page number and etc).</param>
        /// <returns>Returns verification result</returns>
        public VerificationResult Verify(VerifyOptions verifyOptions)
        {
            if (verifyOptions == null) throw new ArgumentNullException("verifyOptions");
            // The single options are wrapped in a collection so both Verify overloads call the
            // same executor.
            var verifyOptionsCollection = new VerifyOptionsCollection(verifyOptions);

            return this.Verify(this.GetDocument(), verifyOptionsCollection, this.GetLoadOptions());
        }

        /// <summary>
        /// Verifies a docuemnt.
        /// </summary>
        /// <param name="verifyOptionsList">Digital signature configuration, contains options (text to draw, position, page number and etc).</param>
        /// <returns>Returns verification result</returns>
        public VerificationResult Verify(List<VerifyOptions> verifyOptionsList)
        {
            // Only the list reference is checked; an empty list is still passed to the collection.
            if (verifyOptionsList == null) throw new ArgumentNullException("verifyOptionsList");
            var verifyOptionsCollection = new VerifyOptionsCollection(verifyOptionsList);

            return this.Verify(this.GetDocument(), verifyOptionsCollection, this.GetLoadOptions());
        }

        /// <summary>
        /// Gets document info.
        /// </summary>
        /// <returns>Document info</returns>
        public IDocumentInfo GetDocumentInfo()
        {
            // Runs through ExecuteDocumentInfo, which finishes loading with false instead of true.
            IDocumentInfo documentInfo = this.ExecuteDocumentInfo(this.GetDocument(), this.GetLoadOptions());

            return documentInfo;
        }


        /// <summary>
        /// Generate preview of digitally signed or unsigned document.
        /// </summary>
        /// <param name="previewOptions">The params for preview generation.</param>
        public void GeneratePreview(PreviewOptions previewOptions)
        {
            // No result is returned; output goes wherever the preview options direct the handler.
            this.ExecutePreview(this.GetDocument(), this.GetLoadOptions(), previewOptions);
        }

        /// <summary>
        /// Searches all signatures of the specified type.
        /// </summary>
        /// <param name="searchOptionsList">Search options list.</param>
        /// <returns>Signatures found</returns>
        public SearchResult Search(List<SearchOptions> searchOptionsList)
        {
            // The list is wrapped in a collection and searched against the loaded document with
            // the stored load options.
            SearchOptionsCollection searchOptionsCollection = new SearchOptionsCollection(searchOptionsList);

            return this.Search(this.GetDocument(), searchOptionsCollection, this.GetLoadOptions());
        }

        /// <summary>
        /// Searches all signatures of the specified type.
        /// </summary>
        /// <typeparam name="T">BaseSignature type</typeparam>
        /// <param name="searchOptions">Search options.</param>
        /// <returns>Signatures list</returns>
        public List<T> Search<T>(SearchOptions searchOptions) where T : BaseSignature
        {
            // Single options are wrapped in the same collection type as the list overload.
            SearchOptionsCollection searchOptionsCollection = new SearchOptionsCollection(searchOptions);
            var searchResult = this.Search(this.GetDocument(), searchOptionsCollection, this.GetLoadOptions());

            // ToList<T> narrows the mixed search result to signatures of the requested type.
            return searchResult.ToList<T>();
        }

        /// <summary>
        /// Searches all signatures of the specified type.
        /// </summary>
        /// <typeparam name="T">BaseSignature type</typeparam>
        /// <param name="signatureType">Signature type.</param>
        /// <returns>Signatures list</returns>
        public List<T> Search<T>(SignatureType signatureType) where T : BaseSignature
        {
            // Unknown is refused with ArgumentNullException before default options are built for
            // the type.
            if (signatureType == SignatureType.Unknown) throw new ArgumentNullException("signatureType");
            // Default search options are created for the type, and the call continues in the
            // generic overload.
            SearchOptions searchOptions = SearchOptionsCollection.CreateOptions(signatureType);
            var signatures = this.Search<T>(searchOptions);

            return signatures;
        }

        /// <summary>
        /// Searches all signatures of the specified type.
        /// </summary>
        /// <param name="signatureTypes">Signature type.</param>
        /// <returns>Search result</returns>
        public SearchResult Search(params SignatureType[] signatureTypes)
        {
            // One options entry is built per type passed in, then searched through the list
            // overload.
            var searchOptionsList = SearchOptionsCollection.CreateOptionsList(signatureTypes);
            return this.Search(searchOptionsList);
        }

        /// <summary>
        /// Updates the signature.
        /// </summary>
        /// <param name="signature">Signature.</param>
        /// <returns>The update was successfull or not.</returns>
        public bool Update(BaseSignature signature)
        {
            // Wraps one signature in a list and reports success when at least one update
            // succeeded.
            if (signature == null) throw new ArgumentNullException("signature");
            var signatures = new List<BaseSignature>();
            signatures.Add(signature);
            // True only if the Succeeded list of the update result has one or more entries.
            return this.Update(signatures).Succeeded.Count > 0;
        }

        /// <summary>
        /// Updates signatures.
        /// </summary>
        /// <param name="signatures">Signatures list.</param>
        /// <returns>Returns update result</returns>
        public UpdateResult Update(List<BaseSignature> signatures)
        {
            // A null list is refused; an empty list is allowed and handled below.
            if (signatures == null) throw new ArgumentNullException("signatures");
            // Data saving is turned off before anything else runs, including the empty-list path
            // that never reaches ExecuteOperation.
            this.GetDocument().GetSettingsProvider().SetDisableDataSaving(true);
            var signatureCollection = new SignatureCollection(signatures);
            IResult result = null;
            // With no signatures the handler is never created, and an empty UpdateResult is
            // returned.
            if (signatures.Count > 0)
            {
                // The stored saver is used, so the changes target whatever destination the last
                // stored saver points to.
                result = this.ExecuteOperation(this.GetDocument(), this.GetActiveSave(), signatureCollection, this.GetLoadOptions(), ChangeKind.Update);
            }
            else
            {
                // An empty result lets callers read Succeeded.Count safely, with a value of 0.
                result = new UpdateResult();
            }

            // ExecuteOperation returns IResult, so the value is cast back to the concrete update
            // result.
            return result as UpdateResult;
        }

        /// <summary>
        /// Deletes signatures.
        /// </summary>
        /// <param name="signature">Signature.</param>
        /// <returns>The delete was successfull or not.</returns>
        public bool Delete(BaseSignature signature)
        {
            // Wraps one signature in a list and reports success when at least one delete
            // succeeded.
            if (signature == null) throw new ArgumentNullException("signature");
            var signatures = new List<BaseSignature>();
            signatures.Add(signature);
            return this.Delete(signatures).Succeeded.Count > 0;
        }

        /// <summary>
        /// Deletes signatures.
        /// </summary>
        /// <param name="signatures">Signatures list.</param>
        /// <returns>Returns delete result.</returns>
        public DeleteResult Delete(List<BaseSignature> signatures)
        {
            // As in Update, a null list is refused and an empty one yields an empty result without
            // running a handler.
            if (signatures == null) throw new ArgumentNullException("signatures");
            // Data saving is turned off before the count check, the same way Update does it.
            this.GetDocument().GetSettingsProvider().SetDisableDataSaving(true);
            var signatureCollection = new SignatureCollection(signatures);
            IResult result = null;
            // Skipping ExecuteOperation for an empty list also skips its non-empty-file check and
            // handler creation.
            if (signatures.Count > 0)
            {
                result = this.ExecuteOperation(this.GetDocument(), this.GetActiveSave(), signatureCollection, this.GetLoadOptions(), ChangeKind.Delete);
            }
            else
            {
                result = new DeleteResult();
            }

            return result as DeleteResult;
        }

        /// <summary>
        /// Deletes signatures.
        /// </summary>
        /// <param name="signatureType">Signature type.</param>
        /// <returns>Returns delete result.</returns>
        public DeleteResult Delete(SignatureType signatureType)
        {
            // A single type becomes a one-item list and goes through the type-list overload.
            var signatureTypes = new List<SignatureType>()
            {
                signatureType
            };

            // Goes to the type-list overload, which has no empty check.
            return this.Delete(signatureTypes);
        }

        /// <summary>
        /// Deletes signatures.
        /// </summary>
        /// <param name="signatureTypes">Signature types list.</param>
        /// <returns>Returns delete result.</returns>
        public DeleteResult Delete(List<SignatureType> signatureTypes)
        {
            // Unlike the other Delete overloads there is no null or count check, so every call
            // reaches ExecuteOperation.
            this.GetDocument().GetSettingsProvider().SetDisableDataSaving(true);
            var signatureCollection = new SignatureCollection(signatureTypes);

            // The collection is built from types rather than signatures, and the handler decides
            // what matches each type.
            return this.ExecuteOperation(this.GetDocument(), this.GetActiveSave(), signatureCollection, this.GetLoadOptions(), ChangeKind.Delete) as DeleteResult;
        }

        /// <summary>
        /// Deletes signature.
        /// </summary>
        /// <param name="signatureId">Signature identifier.</param>
        /// <returns>The delete was successfull or not.</returns>
        public bool Delete(string signatureId)
        {
            // Null and empty identifiers are both refused before the one-item list is built.
            if (string.IsNullOrEmpty(signatureId)) throw new ArgumentNullException("signatureId");
            var signatureIds = new List<string>();
            signatureIds.Add(signatureId);
            return this.Delete(signatureIds).Succeeded.Count > 0;
        }

        /// <summary>
        /// Deletes signatures.
        /// </summary>
        /// <param name="signatureIds">Signature identifiers.</param>
        /// <returns> Returns delete result</returns>
        public DeleteResult Delete(List<string> signatureIds)
        {
            // The identifier list is not null-checked before the flag is set and the collection is
            // built.
            this.GetDocument().GetSettingsProvider().SetDisableDataSaving(true);
            var signatureCollection = new SignatureCollection(signatureIds);
            IResult result = null;
            // Zero identifiers give an empty DeleteResult without creating a handler.
            if (signatureIds.Count > 0)
            {
                result = this.ExecuteOperation(this.GetDocument(), this.GetActiveSave(), signatureCollection, this.GetLoadOptions(), ChangeKind.Delete);
            }
            else
            {
                result = new DeleteResult();
            }

            return result as DeleteResult;
        }
        /// <summary>
        /// Generate SignaturePreview
        /// </summary>
        /// <param name="previewOptions">The Preview params for Signature preview generation.</param>
        public static void GenerateSignaturePreview(PreviewSignatureOptions previewOptions)
        {
            // Static preview: renders the sign options to an image and copies it into the stream
            // the preview options supply, without loading any document.
            Stream imageStream = null;
            // True only for a stream created here for text rendering, which must then be disposed
            // here; streams taken from image options are left to their owner.
            bool ownsImageStream = false;

            // Preview mode and format are set on the options before any stream is created, so both
            // image and text rendering see them.
            if (previewOptions.SignOptions != null)
            {
                previewOptions.SignOptions.SetPreview(true);
                previewOptions.SignOptions.SetPreviewFormat(previewOptions.PreviewFormat);
            }

            // With no sign options the switch sees Unknown and takes the default branch.
            switch (previewOptions.SignOptions?.SignatureType ?? SignatureType.Unknown)
            {
                case SignatureType.Image:
                case SignatureType.Stamp:
                case SignatureType.Digital:
                    // Image, Stamp and Digital types only yield a stream when the options really
                    // are ImageSignOptions; otherwise the stream stays null and nothing is
                    // written.
                    if (previewOptions.SignOptions is ImageSignOptions imageSign)
                    {
                        imageStream = imageSign.GetOrCreateStream();
                    }
                    break;
                // Every other type is drawn as a text image. With null sign options the
                // null-conditional gives a null stream, which the checks below skip.
                default:
                    imageStream = previewOptions.SignOptions?.CreateTextImage();
                    ownsImageStream = true;
                    break;
            }

            // The outer finally disposes an owned text image even if opening, copying or closing
            // the result stream throws.
            try
            {
                // A null image stream means there is nothing to write, so no result stream is
                // opened.
                if (imageStream != null)
                {
                    // The result stream comes from the preview options and is handed back through
                    // CloseSignatureStream rather than disposed here.
                    Stream resultStream = previewOptions.OpenSignatureStream();
                    try
                    {
                        StreamHelper.Copy(imageStream, resultStream);
                        // Rewinding lets the reader of the result stream start at offset 0, when
                        // the stream supports seeking.
                        StreamHelper.RewindIfSeekable(resultStream);
                    }
                    finally
                    {
                        // The result stream is returned to the preview options even when the copy
                        // fails.
                        previewOptions.CloseSignatureStream(resultStream);
                    }
                }
            }
            finally
            {
                // Streams from GetOrCreateStream are not disposed here because ownsImageStream
                // stays false on that branch.
                if (ownsImageStream && imageStream != null)
                {
                    imageStream.Dispose();
                }
            }
        }

        /// <summary>
        /// The document loaded by Initialize; the operation methods read it through this accessor.
        /// </summary>
        internal SignatureDocument GetDocument() { return this.signatureDocument; }

        internal void SetDocument(SignatureDocument value) { this.signatureDocument = value; }

        /// <summary>
        /// Returns the saver stored by SetActiveSave.
        /// </summary>
        internal SignatureSaver GetActiveSave() { return this.activeSave; }

        /// <summary>
        /// Called by the Sign overloads before their executor runs.
        /// </summary>
        internal void SetActiveSave(SignatureSaver value) { this.activeSave = value; }

        /// <summary>
        /// Shared by both constructors: a non-null stream takes precedence over the path, and the
        /// settings are stored before the document is created because the document receives them.
        /// </summary>
        internal void Initialize(Stream document, string filePath, LoadOptions loadOptions, SignatureSettings settings)
        {
            // A null settings argument falls back to a fresh SignatureSettings; the public
            // constructors already reject null, so only other callers reach this fallback.
            this.SetSettings(settings ?? new SignatureSettings());
            this.SetLoadOptions(loadOptions);
            // The stream branch does no file check; the path branch checks that the file exists
            // first.
            if (document != null)
            {
                this.GetSettings().LogTrace("Created Signature instance with the document from stream");
                this.SetDocument(new SignatureDocument(document, this.GetSettings(), this.GetLoadOptions()));
            }
            else
            {
                // The file is checked to exist before the trace message and before the document is
                // built from the path.
                FileHelper3.ValidateFileExists(this.GetSettings(), filePath);
                this.GetSettings().LogTrace("Created Signature instance with the document from file " + filePath);
                this.SetDocument(new SignatureDocument(filePath, this.GetSettings(), this.GetLoadOptions()));
            }

            // ExifTagTable is set through a static call, so it holds the settings of the most
            // recently initialized instance.
            ExifTagTable.SetSignatureSettings(this.GetSettings());
        }

        /// <summary>
        /// Updates or deletes signatures of the document.
        /// </summary>
        /// <param name="document">Signature document.</param>
        /// <param name="saver">Document saver.</param>
        /// <param name="signatures">Signatures to process.</param>
        /// <param name="loadOptions">Load options.</param>
        /// <param name="changeKind">Kind of the change.</param>
        /// <returns>Returns the operation result.</returns>
        internal IResult ExecuteOperation(SignatureDocument document, SignatureSaver saver, SignatureCollection signatures,
            LoadOptions loadOptions, ChangeKind changeKind)
        {
            // Stays null when no handler is created; the finally block uses that to log the error
            // trace.
            IResult result = null;
            // Only Update maps to "Update"; any other kind is logged as "Delete".
            string operationName = changeKind == ChangeKind.Update ? "Update" : "Delete";
            try
            {
                this.GetSettings().LogTrace(string.Format("{0} method started.", changeKind));
                // Set again here so direct callers get the same behaviour as the public Update and
                // Delete methods, which set it beforehand.
                document.GetSettingsProvider().SetDisableDataSaving(true);
                // The empty-document check comes before handler creation, so a zero-length
                // document is reported before its file type is looked at.
                this.HasContent(document);
                signatures.ApplySettings(this.GetSettings());
                // The handler gets a fresh default SaveOptions, not the options used by the last
                // Sign call; the saver is passed separately.
                SignatureHandlerBase2 handler = HandlerFactory.CreateHandler(this, document, saver, loadOptions, new SaveOptions());
                // Reports the unsupported-file-type code when the factory returned no handler.
                this.ValidateFileType(handler != null);
                if (handler != null)
                {
                    // The handler must accept every signature kind in the collection before Modify
                    // runs.
                    this.ValidateFileType(handler.AreModifyTypesSupported(signatures));
                    result = handler.Modify(signatures, changeKind);
                    // Usage is reported with the loaded document's stream length, and only after
                    // Modify returns.
                    handler.ReportUsage(this.GetDocument().GetStreamLength());
                }
            }
            catch (DraneZo.InvalidPasswordException)
            {
                // ThrowPasswordError always throws. An exception thrown inside a catch clause is
                // not caught by the later catch clauses of the same try, so it reaches the caller
                // unwrapped, and finally still runs.
                Signature.ThrowPasswordError(this);
            }
            catch (Aspose.Slides.InvalidPasswordException)
            {
                Signature.ThrowPasswordError(this);
            }
            catch (ZenbeMex.IncorrectPasswordException)
            {
                Signature.ThrowPasswordError(this);
            }
            catch (Exception ex)
            {
                // Any other failure is wrapped, keeping the original as inner exception and
                // prefixing its message, then logged and rethrown.
                Exception edex = new GalnoRasSignatureException(ex, "Modify document error: " + ex.Message);
                this.GetSettings()?.LogError(edex, "Modifying document");
                throw edex;
            }
            finally
            {
                // Runs on success and failure alike, so the document's loading is always finished
                // with true after a modify attempt.
                document.FinishLoad(true);
                // A null result covers both a thrown exception and a missing handler.
                if (result == null)
                {
                    this.GetSettings().LogTrace($"{operationName} method completed with error(s).");
                }
                else
                {
                    this.GetSettings().LogTrace($"{operationName} method completed successfully");
                }
            }

            return result;
        }

        /// <summary>
        /// Generates preview of the document.
        /// </summary>
        /// <param name="document">Signature document.</param>
        /// <param name="loadOptions">Load options.</param>
        /// <param name="previewOptions">Preview options.</param>
        internal void ExecutePreview(SignatureDocument document, LoadOptions loadOptions, PreviewOptions previewOptions)
        {
            // Declared outside the try so the finally block can report usage only when a handler
            // was actually created.
            SignatureHandlerBase2 handler = null;
            try
            {
                this.GetSettings().LogTrace("Start previewing document.");
                this.HasContent(document);
                // No saver is passed because previewing writes nothing back to the document.
                handler = HandlerFactory.CreateHandler(this, document, null, loadOptions, new SaveOptions());
                this.ValidateFileType(handler != null);
                if (handler != null)
                {
                    // Preview requires the handler to accept an unknown type, the same check
                    // ExecuteDocumentInfo makes.
                    this.ValidateFileType(handler.IsUnknownTypeSupported());
                    handler.GeneratePreview(previewOptions);
                }
            }
            catch (DraneZo.InvalidPasswordException)
            {
                Signature.ThrowPasswordError(this);
            }
            catch (Aspose.Slides.InvalidPasswordException)
            {
                Signature.ThrowPasswordError(this);
            }
            catch (ZenbeMex.IncorrectPasswordException)
            {
                Signature.ThrowPasswordError(this);
            }
            catch (Exception ex)
            {
                var edex = new GalnoRasSignatureException(ex, "Preview document error: " + ex.Message);
                this.GetSettings()?.LogError(edex, "Previewing document");
                throw edex;
            }
            finally
            {
                // Usage is reported in finally, so a preview that fails after the handler was
                // created is still counted.
                if (handler != null)
                {
                    handler.ReportUsage(this.GetDocument().GetStreamLength());
                }
                // Loading is finished after usage reporting, whatever the outcome.
                document.FinishLoad(true);
                this.GetSettings().LogTrace("Previewing document completed.");
            }
        }

        /// <summary>
        /// Gets document info.
        /// </summary>
        /// <param name="document">Signature document.</param>
        /// <param name="loadOptions">Load document options.</param>
        /// <returns>Returns document info</returns>
        internal IDocumentInfo ExecuteDocumentInfo(SignatureDocument document, LoadOptions loadOptions)
        {
            // Stays null unless a handler is created and returns info.
            IDocumentInfo documentInfo = null;
            try
            {
                this.GetSettings().LogTrace("Start Document Info.");
                this.HasContent(document);
                SignatureHandlerBase2 handler = HandlerFactory.CreateHandler(this, document, null, loadOptions, new SaveOptions());
                this.ValidateFileType(handler != null);
                if (handler != null)
                {
                    this.ValidateFileType(handler.IsUnknownTypeSupported());
                    documentInfo = handler.GetDocumentInfo();
                }
            }
            catch (DraneZo.InvalidPasswordException)
            {
                Signature.ThrowPasswordError(this);
            }
            catch (Aspose.Cells.CellsException)
            {
                // Only this executor also maps CellsException, any CellsException, to a password
                // error.
                Signature.ThrowPasswordError(this);
            }
            catch (Aspose.Slides.InvalidPasswordException)
            {
                Signature.ThrowPasswordError(this);
            }
            catch (ZenbeMex.IncorrectPasswordException)
            {
                Signature.ThrowPasswordError(this);
            }
            catch (Exception ex)
            {
                var edex = new GalnoRasSignatureException(ex, "Get Document Info error: " + ex.Message);
                this.GetSettings()?.LogError(edex, "Obtaining document info");
                throw edex;
            }
            finally
            {
                // The stored document is finished with false here, where the modify and preview
                // executors pass true to the document they were given.
                this.GetDocument().FinishLoad(false);
                this.GetSettings().LogTrace("Document Info completed.");
            }

            return documentInfo;
        }

        /// <summary>
        /// Checks that type of file is correct.
        /// </summary>
        /// <param name="isDocumentDamaged">File is damaged or not.</param>
        internal void ValidateFileType(bool isDocumentDamaged)
        {
            // Reports the unsupported-file-type code when the argument is false; a true argument
            // means the check passed.
            if (!isDocumentDamaged)
            {
                // The code string is sent to ErrorReporter2 unchanged, with no format arguments.
                const string exceptionCode = "GALNORAS.SIGNATURE.HANDLER.UNSUPPORRTEDFILETYPE";
                ErrorReporter2.ReportError(exceptionCode, Array.Empty<object>());
            }
        }

        /// <summary>
        /// Checks that type of file is correct.
        /// </summary>
        /// <param name="isDocumentDamaged">File is damaged or not.</param>
        /// <param name="message">Error message</param>
        internal void ValidateCondition(bool isDocumentDamaged, string message)
        {
            // Same rule as ValidateFileType, but the caller supplies the code to report.
            if (!isDocumentDamaged)
            {
                ErrorReporter2.ReportError(message, Array.Empty<object>());
            }

        }

        /// <summary>
        /// Checks is file size is not empty
        /// </summary>
        /// <param name="document">Signature document</param>
        /// <returns>Returns true of file is not empty</returns>
        internal bool HasContent(SignatureDocument document)
        {
            // A missing seekable stream counts as length 0. Example: a 0-byte file gives 0 > 0,
            // which is false, so the null-size code is reported.
            bool result = (document.ReadSeekableStream()?.Length ?? 0L) > 0L;
            const string exceptionMessage = "GALNORAS.SIGNATURE.EXCEPTIONS.NULLSIZEDFILE";
            // The condition is handed to ValidateCondition, which reports the code only when it is
            // false.
            this.ValidateCondition(result, exceptionMessage);
            // The callers shown ignore this value and rely on the reporting step above.
            return result;
        }

        /// <summary>
        /// Disposes the instance.
        /// </summary>
        public void Dispose()
        {
            // Releases the loaded document's stream; the settings and the stored saver are not
            // touched.
            GetDocument().ReleaseStream();
        }

        internal static void ThrowPasswordError(Signature signature)
        {
            // A non-empty password means the one supplied was wrong; null or empty means the
            // document needs a password that was not given.
            if (!string.IsNullOrEmpty(signature.GetLoadOptions().Password))
            {
                // Every branch ends in a throw, so callers in catch blocks never continue past
                // this call.
                var ex = new IncorrectPasswordException();
                signature.GetSettings().LogError(ex, "Loading document error. Incorrect document password.");
                throw ex;
            }
            else
            {
                // Chosen when the load options carry no password; the error is logged before it is
                // thrown.
                var ex = new PasswordRequiredException();
                signature.GetSettings().LogError(ex, "Loading document error. Document password is empty.");
                throw ex;
            }
        }
    }
}
