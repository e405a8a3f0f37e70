using System;
using System.Drawing;
using System.IO;
using GalnoRas.Signature.Config;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Exception;
using GalnoRas.Signature.Handler.Input;
using GalnoRas.Signature.Handler.Output;
using GalnoRas.Signature.Options;

namespace GalnoRas.Signature.Handler
{
    /// <summary>
    /// Provides base methods to work with electronic signatures.
    /// </summary>
    public class SignatureHandler
    {
        #region Fields

        private IInputDataHandler inputDataHandler;
        private IOutputDataHandler outputDataHandler;

        /// <summary>
        /// Shared by every SignatureHandler instance. It is assigned once, by whichever constructor
        /// runs first, and read through GetLicenseChecker in each Execute method.
        /// </summary>
        private static SignedDocumentQueue licenseChecker;
        /// <summary>
        /// Consulted only by the GUID-based Sign overloads. The stream-based Sign overloads build
        /// their own OutputPathBuilder instead.
        /// </summary>
        private IProcessingContext processingContext;

        #endregion

        #region Public Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="SignatureHandler"/> class with default <see cref="SignOptions">options</see>.
        /// </summary>
        public SignatureHandler() : this(new SignatureConfig())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SignatureHandler"/> class from <see cref="SignatureConfig">signature configuration</see>.
        /// </summary>
        /// <param name="signatureConfig">The signature configuration.</param>
        public SignatureHandler(SignatureConfig signatureConfig) : this(signatureConfig, new FileInputHandler2(signatureConfig), new FileOutputHandler(signatureConfig))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SignatureHandler"/> class from <see cref="SignatureConfig">signature configuration</see> and <see cref="IInputDataHandler">input data handler</see>.
        /// </summary>
        /// <param name="signatureConfig">The signature configuration.</param>
        /// <param name="inputDataHandler">The input data handler.</param>
        public SignatureHandler(SignatureConfig signatureConfig, IInputDataHandler inputDataHandler) : this(signatureConfig, inputDataHandler, new FileOutputHandler(signatureConfig))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SignatureHandler"/> class from <see cref="SignatureConfig">signature configuration</see> and <see cref="IOutputDataHandler">output data handler</see>.
        /// </summary>
        /// <param name="signatureConfig">The signature configuration.</param>
        /// <param name="outputDataHandler">The output data handler.</param>
        public SignatureHandler(SignatureConfig signatureConfig, IOutputDataHandler outputDataHandler) : this(signatureConfig, new FileInputHandler2(signatureConfig), outputDataHandler)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SignatureHandler"/> class from <see cref="SignatureConfig">signature configuration</see>, <see cref="IInputDataHandler">input data handler</see>, and <see cref="IOutputDataHandler">output data handler</see>.
        /// </summary>
        /// <param name="signatureConfig">The signature configuration.</param>
        /// <param name="inputDataHandler">The input data handler.</param>
        /// <param name="outputDataHandler">The output data handler.</param>
        public SignatureHandler(SignatureConfig signatureConfig, IInputDataHandler inputDataHandler, IOutputDataHandler outputDataHandler) : this(signatureConfig, inputDataHandler, outputDataHandler, new OutputPathBuilder())
        {
        }

        /// <summary>
        /// Every public constructor ends here. A caller-supplied config is stored as given. A null
        /// config is replaced with a default SignatureConfig, so the SignatureConfig property is
        /// never null after construction.
        /// </summary>
        internal SignatureHandler(SignatureConfig signatureConfig, IInputDataHandler inputDataHandler, IOutputDataHandler outputDataHandler, IProcessingContext processingContext)
        {
            this.SignatureConfig = signatureConfig; // it is necessary to set signature configuration property before signature handler initializing
            if (SignatureConfig == null) { this.SignatureConfig = new SignatureConfig(); }

            this.inputDataHandler = inputDataHandler;
            this.outputDataHandler = outputDataHandler;
            this.processingContext = processingContext;

            // licenseChecker is static. The first handler created in the process builds it, and
            // every later handler, whatever its config, shares that same instance and its state.
            if (licenseChecker == null)
            {
                licenseChecker = new SigningRateLimiter();
            }
        }

        /// <summary>
        /// Used by internal callers that supply only a processing context. The file-based input and
        /// output handlers are built from the config argument before the main constructor runs.
        /// </summary>
        internal SignatureHandler(SignatureConfig signatureConfig, IProcessingContext processingContext)
            : this(signatureConfig, new FileInputHandler2(signatureConfig), new FileOutputHandler(signatureConfig), processingContext)
        {
        }

        /// <summary>
        /// Signature configuration.
        /// </summary>
        /// <value>The signature configuration.</value>
        public SignatureConfig SignatureConfig { get; private set; }

        #region Signing Overloads

        /// <summary>
        /// Sign the specified GUID.
        /// </summary>
        /// <param name="guid">The guid.</param>
        /// <param name="signOptions">The signature options.</param>
        /// <returns></returns>
        public T Sign<T>(string guid, SignOptions signOptions) where T : class
        {
            // Fresh option objects are made on each call. ExecuteSign resets their size in its
            // finally block, and that reset touches only these throwaway instances.
            LoadOptions loadOptions = new LoadOptions();
            SaveOptions saveOptions = new SaveOptions();

            return Sign<T>(guid, signOptions, loadOptions, saveOptions);
        }

        /// <summary>
        /// Signs the specified GUID.
        /// </summary>
        /// <typeparam name="T">Return item type</typeparam>
        /// <param name="guid">The guid.</param>
        /// <param name="signOptions">The signature options.</param>
        /// <param name="loadOptions">The load options.</param>
        /// <returns></returns>
        public T Sign<T>(string guid, SignOptions signOptions, LoadOptions loadOptions) where T : class
        {
            SaveOptions saveOptions = new SaveOptions();

            return Sign<T>(guid, signOptions, loadOptions, saveOptions);
        }

        /// <summary>
        /// Signs the specified GUID.
        /// </summary>
        /// <typeparam name="T">Return item type</typeparam>
        /// <param name="guid">The guid.</param>
        /// <param name="signOptions">The signature options.</param>
        /// <param name="saveOptions">The save options.</param>
        /// <returns></returns>
        public T Sign<T>(string guid, SignOptions signOptions, SaveOptions saveOptions) where T : class
        {
            LoadOptions loadOptions = new LoadOptions();

            return Sign<T>(guid, signOptions, loadOptions, saveOptions);
        }

        /// <summary>
        /// Signs the specified GUID.
        /// </summary>
        /// <typeparam name="T">Return item type</typeparam>
        /// <param name="guid">The unique document identifier.</param>
        /// <param name="signOptions">The signature options.</param>
        /// <param name="loadOptions">The load options.</param>
        /// <param name="saveOptions">The save options.</param>
        /// <returns></returns>
        public T Sign<T>(string guid, SignOptions signOptions, LoadOptions loadOptions, SaveOptions saveOptions) where T : class
        {
            // The provider and ExecuteSign each get their own SignatureOptionsCollection wrapping
            // the same signOptions. RebuildIndex and ClearAllResources in ExecuteSign act only on
            // the second one.
            SignatureDocument provider = new SignatureDocument(guid, GetInputDataHandler(), SignatureConfig, new SignatureOptionsCollection(signOptions), loadOptions, saveOptions);
            // GUID input takes its output naming from the handler's processing context, which is
            // OutputPathBuilder unless an internal constructor supplied another.
            OutputStreamContext outputStreamContext = new OutputStreamContext(GetOutputDataHandler(), provider, GetProcessingContext());

            return ExecuteSign<T>(provider, outputStreamContext, new SignatureOptionsCollection(signOptions), loadOptions, saveOptions);
        }

        /// <summary>
        /// Signs the specified stream.
        /// </summary>
        /// <typeparam name="T">Return item type</typeparam>
        /// <param name="stream">The stream.</param>
        /// <param name="signOptions">The signature options.</param>
        /// <returns></returns>
        public T Sign<T>(Stream stream, SignOptions signOptions) where T : class
        {
            LoadOptions loadOptions = new LoadOptions();
            SaveOptions saveOptions = new SaveOptions();

            return Sign<T>(stream, signOptions, loadOptions, saveOptions);
        }

        /// <summary>
        /// Signs the specified stream.
        /// </summary>
        /// <typeparam name="T">Return item type</typeparam>
        /// <param name="stream">The stream.</param>
        /// <param name="signOptions">The signature options.</param>
        /// <param name="loadOptions">The load options.</param>
        /// <returns></returns>
        public T Sign<T>(Stream stream, SignOptions signOptions, LoadOptions loadOptions) where T : class
        {
            SaveOptions saveOptions = new SaveOptions();

            return Sign<T>(stream, signOptions, loadOptions, saveOptions);
        }

        /// <summary>
        /// Signs the specified stream.
        /// </summary>
        /// <typeparam name="T">Return item type</typeparam>
        /// <param name="stream">The stream.</param>
        /// <param name="signOptions">The signature options.</param>
        /// <param name="saveOptions">The save options.</param>
        /// <returns></returns>
        public T Sign<T>(Stream stream, SignOptions signOptions, SaveOptions saveOptions) where T : class
        {
            LoadOptions loadOptions = new LoadOptions();

            return Sign<T>(stream, signOptions, loadOptions, saveOptions);
        }

        /// <summary>
        /// Signs the specified stream.
        /// </summary>
        /// <typeparam name="T">Return item type</typeparam>
        /// <param name="stream">The stream.</param>
        /// <param name="signOptions">The signature options.</param>
        /// <param name="loadOptions">The load options.</param>
        /// <param name="saveOptions">The save options.</param>
        /// <returns></returns>
        public T Sign<T>(Stream stream, SignOptions signOptions, LoadOptions loadOptions, SaveOptions saveOptions) where T : class
        {
            // One collection is shared by the provider and ExecuteSign here. The resets in
            // ExecuteSign's finally block therefore reach the same object the provider holds.
            SignatureOptionsCollection signOptionsCollection = new SignatureOptionsCollection(signOptions);

            SignatureDocument provider = new SignatureDocument(stream, GetInputDataHandler(), SignatureConfig, signOptionsCollection, loadOptions, saveOptions);
            // Stream input does not use the handler's processing context. A new OutputPathBuilder
            // is created for every call.
            OutputStreamContext outputStreamContext = new OutputStreamContext(GetOutputDataHandler(), provider, new OutputPathBuilder());

            return ExecuteSign<T>(provider, outputStreamContext, signOptionsCollection, loadOptions, saveOptions);
        }

        /// <summary>
        /// Signs the specified GUID.
        /// </summary>
        /// <typeparam name="T">Return item type</typeparam>
        /// <param name="guid">The unique document identifier.</param>
        /// <param name="collection">The signature options collection.</param>
        /// <returns></returns>
        public T Sign<T>(string guid, SignatureOptionsCollection collection) where T : class
        {
            LoadOptions loadOptions = new LoadOptions();
            SaveOptions saveOptions = new SaveOptions();

            return Sign<T>(guid, collection, loadOptions, saveOptions);
        }

        /// <summary>
        /// Signs the specified GUID.
        /// </summary>
        /// <typeparam name="T">Return item type</typeparam>
        /// <param name="guid">The unique document identifier.</param>
        /// <param name="collection">The signature options collection.</param>
        /// <param name="loadOptions">The load options.</param>
        /// <returns></returns>
        public T Sign<T>(string guid, SignatureOptionsCollection collection, LoadOptions loadOptions) where T : class
        {
            SaveOptions saveOptions = new SaveOptions();

            return Sign<T>(guid, collection, loadOptions, saveOptions);
        }

        /// <summary>
        /// Signs the specified GUID.
        /// </summary>
        /// <typeparam name="T">Return item type</typeparam>
        /// <param name="guid">The unique document identifier.</param>
        /// <param name="collection">The signature options collection.</param>
        /// <param name="saveOptions">The save options.</param>
        /// <returns></returns>
        public T Sign<T>(string guid, SignatureOptionsCollection collection, SaveOptions saveOptions) where T : class
        {
            LoadOptions loadOptions = new LoadOptions();

            return Sign<T>(guid, collection, loadOptions, saveOptions);
        }

        /// <summary>
        /// Signs the specified GUID.
        /// </summary>
        /// <typeparam name="T">Return item type</typeparam>
        /// <param name="guid">The unique document identifier.</param>
        /// <param name="collection">The signature options collection.</param>
        /// <param name="loadOptions">The load options.</param>
        /// <param name="saveOptions">The save options.</param>
        /// <returns></returns>
        public T Sign<T>(string guid, SignatureOptionsCollection collection, LoadOptions loadOptions, SaveOptions saveOptions) where T : class
        {
            // The caller's collection is passed straight through. ExecuteSign rebuilds its index
            // and clears its resources, so the collection is modified by this call.
            SignatureDocument provider = new SignatureDocument(guid, GetInputDataHandler(), SignatureConfig, collection, loadOptions, saveOptions);
            OutputStreamContext outputStreamContext = new OutputStreamContext(GetOutputDataHandler(), provider, GetProcessingContext());

            return ExecuteSign<T>(provider, outputStreamContext, collection, loadOptions, saveOptions);
        }

        /// <summary>
        /// Signs the specified stream.
        /// </summary>
        /// <typeparam name="T">Return item type</typeparam>
        /// <param name="stream">The stream.</param>
        /// <param name="collection">The signature options collection.</param>
        /// <returns></returns>
        public T Sign<T>(Stream stream, SignatureOptionsCollection collection) where T : class
        {
            LoadOptions loadOptions = new LoadOptions();
            SaveOptions saveOptions = new SaveOptions();

            return Sign<T>(stream, collection, loadOptions, saveOptions);
        }

        /// <summary>
        /// Signs the specified stream.
        /// </summary>
        /// <typeparam name="T">Return item type</typeparam>
        /// <param name="stream">The stream.</param>
        /// <param name="collection">The signature options collection.</param>
        /// <param name="loadOptions">The load options.</param>
        /// <returns></returns>
        public T Sign<T>(Stream stream, SignatureOptionsCollection collection, LoadOptions loadOptions) where T : class
        {
            SaveOptions saveOptions = new SaveOptions();

            return Sign<T>(stream, collection, loadOptions, saveOptions);
        }

        /// <summary>
        /// Signs the specified stream.
        /// </summary>
        /// <typeparam name="T">Return item type</typeparam>
        /// <param name="stream">The stream.</param>
        /// <param name="collection">The signature options collection.</param>
        /// <param name="saveOptions">The save options.</param>
        /// <returns></returns>
        public T Sign<T>(Stream stream, SignatureOptionsCollection collection, SaveOptions saveOptions) where T : class
        {
            LoadOptions loadOptions = new LoadOptions();

            return Sign<T>(stream, collection, loadOptions, saveOptions);
        }

        /// <summary>
        /// Signs the specified stream.
        /// </summary>
        /// <typeparam name="T">Return item type</typeparam>
        /// <param name="stream">The stream.</param>
        /// <param name="collection">The signature options collection.</param>
        /// <param name="loadOptions">The load options.</param>
        /// <param name="saveOptions">The save options.</param>
        /// <returns></returns>
        public T Sign<T>(Stream stream, SignatureOptionsCollection collection, LoadOptions loadOptions, SaveOptions saveOptions) where T : class
        {
            // A new OutputPathBuilder is used for stream output, as in the single-options stream
            // overload.
            SignatureDocument provider = new SignatureDocument(stream, GetInputDataHandler(), SignatureConfig, collection, loadOptions, saveOptions);
            OutputStreamContext outputStreamContext = new OutputStreamContext(GetOutputDataHandler(), provider, new OutputPathBuilder());

            return ExecuteSign<T>(provider, outputStreamContext, collection, loadOptions, saveOptions);
        }

        #endregion

        #region Verifying Overloads

        /// <summary>
        /// Verifies the specified GUID.
        /// </summary>
        /// <param name="guid">The unique document identifier.</param>
        /// <param name="verifyOptions">The verify options.</param>
        /// <returns/>
        public VerificationResult Verify(string guid, VerifyOptions verifyOptions)
        {
            LoadOptions loadOptions = new LoadOptions();

            return Verify(guid, verifyOptions, loadOptions);
        }

        /// <summary>
        /// Verify the specified GUID.
        /// </summary>
        /// <param name="guid">The unique document identifier.</param>
        /// <param name="verifyOptions">The verify options.</param>
        /// <param name="loadOptions">The load options.</param>
        /// <returns/>
        public VerificationResult Verify(string guid, VerifyOptions verifyOptions, LoadOptions loadOptions)
        {
            // As with signing, the provider and ExecuteVerify receive two separate collections
            // built from the same verifyOptions.
            SignatureDocument provider = new SignatureDocument(guid, GetInputDataHandler(), SignatureConfig, new VerifyOptionsCollection(verifyOptions), loadOptions);

            return ExecuteVerify(provider, new VerifyOptionsCollection(verifyOptions), loadOptions);
        }

        /// <summary>
        /// Verifies the specified stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="verifyOptions">The verify options.</param>
        /// <returns/>
        public VerificationResult Verify(Stream stream, VerifyOptions verifyOptions)
        {
            LoadOptions loadOptions = new LoadOptions();

            return Verify(stream, verifyOptions, loadOptions);
        }

        /// <summary>
        /// Verifies the specified stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="verifyOptions">The verify options.</param>
        /// <param name="loadOptions">The load options.</param>
        /// <returns/>
        public VerificationResult Verify(Stream stream, VerifyOptions verifyOptions, LoadOptions loadOptions)
        {
            // A single collection is shared by the provider and ExecuteVerify, so ResetAllPages
            // reaches the provider's copy too.
            VerifyOptionsCollection verifyOptionsCollection = new VerifyOptionsCollection(verifyOptions);
            SignatureDocument provider = new SignatureDocument(stream, GetInputDataHandler(), SignatureConfig, verifyOptionsCollection, loadOptions);

            return ExecuteVerify(provider, verifyOptionsCollection, loadOptions);
        }

        /// <summary>
        /// Verifies the specified GUID.
        /// </summary>
        /// <param name="guid">The unique document identifier.</param>
        /// <param name="collection">The verify options collection.</param>
        /// <returns/>
        public VerificationResult Verify(string guid, VerifyOptionsCollection collection)
        {
            LoadOptions loadOptions = new LoadOptions();

            return Verify(guid, collection, loadOptions);
        }

        /// <summary>
        /// Verifies the specified GUID.
        /// </summary>
        /// <param name="guid">The unique document identifier.</param>
        /// <param name="collection">The verify options collection.</param>
        /// <param name="loadOptions">The load options.</param>
        /// <returns/>
        public VerificationResult Verify(string guid, VerifyOptionsCollection collection, LoadOptions loadOptions)
        {
            SignatureDocument provider = new SignatureDocument(guid, GetInputDataHandler(), SignatureConfig, collection, loadOptions);

            return ExecuteVerify(provider, collection, loadOptions);
        }

        /// <summary>
        /// Verifies the specified stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="collection">The verify options collection.</param>
        /// <returns/>
        public VerificationResult Verify(Stream stream, VerifyOptionsCollection collection)
        {
            LoadOptions loadOptions = new LoadOptions();

            return Verify(stream, collection, loadOptions);
        }

        /// <summary>
        /// Verifies the specified stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="collection">The verify options collection.</param>
        /// <param name="loadOptions">The load options.</param>
        /// <returns/>
        public VerificationResult Verify(Stream stream, VerifyOptionsCollection collection, LoadOptions loadOptions)
        {
            SignatureDocument provider = new SignatureDocument(stream, GetInputDataHandler(), SignatureConfig, collection, loadOptions);

            return ExecuteVerify(provider, collection, loadOptions);
        }

        #endregion

        #region Document Information Overloads

        /// <summary>
        /// Gets the document description.
        /// </summary>
        /// <param name="guid">The unique document identifier.</param>
        /// <param name="password">The password.</param>
        /// <returns/>
        public DocumentDescription GetDocumentDescription(string guid, string password = "")
        {
            // The input handler is asked twice for the same guid: once for the content stream and
            // once for its file description.
            Stream stream = GetInputDataHandler().GetStream(guid);
            FileDescription fileDescription = GetInputDataHandler().GetFileDescription(guid);

            return DocumentLoader.LoadDocumentDescription(stream, fileDescription, password, guid);
        }

        /// <summary>
        /// Gets the document description.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="password">The password.</param>
        /// <returns/>
        public DocumentDescription GetDocumentDescription(Stream stream, string password = "")
        {
            // With a stream there is no file description or guid, so DocumentLoader receives null
            // and an empty identifier.
            return DocumentLoader.LoadDocumentDescription(stream, (FileDescription)null, password, string.Empty);
        }

        /// <summary>
        /// Gets the page image.
        /// </summary>
        /// <param name="guid">The unique document identifier.</param>
        /// <param name="pageNumber">The page number.</param>
        /// <param name="password">The password.</param>
        /// <param name="width">The image width.</param>
        /// <param name="quality">The image quality.</param>
        /// <returns/>
        public byte[] GetPageImage(string guid, int pageNumber, string password = "", int? width = null, int? quality = null)
        {
            // pageNumber, width and quality are passed through unchanged. Null width or quality is
            // left for DocumentLoader to handle.
            return DocumentLoader.RenderToBytes(GetInputDataHandler().GetStream(guid), password, width, quality, pageNumber);
        }

        /// <summary>
        /// Gets the page image.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="pageNumber">The page number.</param>
        /// <param name="password">The password.</param>
        /// <param name="width">The image width.</param>
        /// <param name="quality">The image quality.</param>
        /// <returns/>
        public byte[] GetPageImage(Stream stream, int pageNumber, string password = "", int? width = null, int? quality = null)
        {
            return DocumentLoader.RenderToBytes(stream, password, width, quality, pageNumber);
        }

        /// <summary>
        /// Gets the size of the document page.
        /// </summary>
        /// <param name="guid">The unique document identifier.</param>
        /// <param name="pageNumber">The page number.</param>
        /// <param name="password">The password.</param>
        /// <param name="signatureLocationXforCells"></param>
        /// <param name="signatureLocationYforCells"></param>
        /// <param name="positionInCellsDocument"></param>
        /// <returns></returns>
        public Size GetDocumentPageSize(string guid, int pageNumber, string password = "", double signatureLocationXforCells = 0, double signatureLocationYforCells = 0,
            PositionInCellsDocument positionInCellsDocument = null)
        {
            // A null position is replaced with a default PositionInCellsDocument, so
            // DocumentLoader never receives null. The Cells coordinates default to 0.
            var positionInCellsParams = positionInCellsDocument == null ? new PositionInCellsDocument() : positionInCellsDocument;

            return DocumentLoader.GetDocumentSize(GetInputDataHandler().GetStream(guid), password, pageNumber, signatureLocationXforCells, signatureLocationYforCells,
                positionInCellsParams);
        }

        /// <summary>
        /// Gets the size of the document page.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="pageNumber">The page number.</param>
        /// <param name="password">The password.</param>
        /// <param name="signatureLocationXforCells"></param>
        /// <param name="signatureLocationYforCells"></param>
        /// <param name="positionInCellsDocument"></param>
        /// <returns></returns>
        public Size GetDocumentPageSize(Stream stream, int pageNumber, string password = "", double signatureLocationXforCells = 0, double signatureLocationYforCells = 0,
            PositionInCellsDocument positionInCellsDocument = null)
        {
            // The null check matches the GUID overload, so both overloads hand the loader the same
            // default position.
            var positionInCellsParams = positionInCellsDocument == null ? new PositionInCellsDocument() : positionInCellsDocument;

            return DocumentLoader.GetDocumentSize(stream, password, pageNumber, signatureLocationXforCells, signatureLocationYforCells,
                positionInCellsParams);
        }

        #endregion

        #region Search Overloads

        /// <summary>
        /// Search the specified GUID.
        /// </summary>
        /// <param name="guid">The unique document identifier.</param>
        /// <param name="searchOptions">The search options.</param>
        /// <returns></returns>
        public SearchResult Search(string guid, SearchOptions searchOptions)
        {
            LoadOptions loadOptions = new LoadOptions();

            return Search(guid, searchOptions, loadOptions);
        }

        /// <summary>
        /// Searches the specified unique document identifier.
        /// </summary>
        /// <param name="guid">The unique document identifier.</param>
        /// <param name="searchOptions">The search options.</param>
        /// <param name="loadOptions">The load options.</param>
        /// <returns></returns>
        public SearchResult Search(string guid, SearchOptions searchOptions, LoadOptions loadOptions)
        {
            // A single SearchOptions is wrapped in a new collection. ExecuteSearch resets matches
            // on that wrapper, not on anything the caller holds.
            return Search(guid, new SearchOptionsCollection(searchOptions), loadOptions);
        }

        /// <summary>
        /// Searches the specified unique document identifier.
        /// </summary>
        /// <param name="guid">The unique document identifier.</param>
        /// <param name="collection">The search options collection.</param>
        /// <param name="loadOptions">The load options.</param>
        /// <returns></returns>
        public SearchResult Search(string guid, SearchOptionsCollection collection, LoadOptions loadOptions)
        {
            SignatureDocument provider = new SignatureDocument(guid, GetInputDataHandler(), SignatureConfig, collection, loadOptions);

            return ExecuteSearch(provider, collection, loadOptions);
        }

        /// <summary>
        /// Search the specified stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="searchOptions">The search options.</param>
        /// <returns></returns>
        public SearchResult Search(Stream stream, SearchOptions searchOptions)
        {
            LoadOptions loadOptions = new LoadOptions();

            return Search(stream, searchOptions, loadOptions);
        }

        /// <summary>
        /// Search the specified stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="searchOptions">The search options.</param>
        /// <param name="loadOptions">The load options.</param>
        /// <returns></returns>
        public SearchResult Search(Stream stream, SearchOptions searchOptions, LoadOptions loadOptions)
        {
            return Search(stream, new SearchOptionsCollection(searchOptions), loadOptions);
        }

        /// <summary>
        /// Search the specified stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="collection">The search options collection.</param>
        /// <param name="loadOptions">The load options.</param>
        /// <returns></returns>
        public SearchResult Search(Stream stream, SearchOptionsCollection collection, LoadOptions loadOptions)
        {
            SignatureDocument provider = new SignatureDocument(stream, GetInputDataHandler(), SignatureConfig, collection, loadOptions);
            return ExecuteSearch(provider, collection, loadOptions);
        }

        #endregion

        #region Signature Events

        /// <summary>
        /// Occurs before sign process starts.
        /// </summary>
        public event ProcessStartEventHandler SignatureStarted;

        /// <summary>
        /// Called when signing is performing.
        /// </summary>
        public event ProcessProgressEventHandler SignatureProgress;

        /// <summary>
        /// Called when the process of signing is finished.
        /// </summary>
        public event ProcessCompleteEventHandler SignatureCompleted;

        internal void RaiseSignatureStarted(object sender, ProcessStartEventArgs e)
        {
            // The handler passes itself as the sender instead of forwarding the incoming sender,
            // so listeners always see the SignatureHandler. With no subscribers the call does
            // nothing.
            if (SignatureStarted != null) { SignatureStarted(this, e); }
        }

        internal void RaiseSignatureProgress(object sender, ProcessProgressEventArgs e)
        {
            if (SignatureProgress != null) { SignatureProgress(this, e); }
        }

        internal void RaiseSignatureCompleted(object sender, ProcessCompleteEventArgs e)
        {
            if (SignatureCompleted != null) { SignatureCompleted(this, e); }
        }

        #endregion

        #region Verification Events

        /// <summary>
        /// Occurs before verification process starts.
        /// </summary>
        public event ProcessStartEventHandler VerificationStarted;

        /// <summary>
        /// Called when verification is performing.
        /// </summary>
        public event ProcessProgressEventHandler VerificationProgress;

        /// <summary>
        /// Called when the process of verification is finished.
        /// </summary>
        public event ProcessCompleteEventHandler VerificationCompleted;

        internal void RaiseVerificationStarted(object sender, ProcessStartEventArgs e)
        {
            // The verification events follow the same rule: the sender is this handler, and the
            // call is a no-op when nothing is subscribed.
            if (VerificationStarted != null) { VerificationStarted(this, e); }
        }

        internal void RaiseVerificationProgress(object sender, ProcessProgressEventArgs e)
        {
            if (VerificationProgress != null) { VerificationProgress(this, e); }
        }

        internal void RaiseVerificationCompleted(object sender, ProcessCompleteEventArgs e)
        {
            if (VerificationCompleted != null) { VerificationCompleted(this, e); }
        }

        #endregion

        #region Search Events

        /// <summary>
        /// Occurs before search process starts.
        /// </summary>
        public event ProcessStartEventHandler SearchStarted;

        /// <summary>
        /// Called when search is performing.
        /// </summary>
        public event ProcessProgressEventHandler SearchProgress;

        /// <summary>
        /// Called when the process of search is finished.
        /// </summary>
        public event ProcessCompleteEventHandler SearchCompleted;

        internal void RaiseSearchStarted(object sender, ProcessStartEventArgs e)
        {
            // The search events also report this handler as the sender and are skipped when there
            // are no subscribers.
            if (SearchStarted != null) { SearchStarted(this, e); }
        }

        internal void RaiseSearchProgress(object sender, ProcessProgressEventArgs e)
        {
            if (SearchProgress != null) { SearchProgress(this, e); }
        }

        internal void RaiseSearchCompleted(object sender, ProcessCompleteEventArgs e)
        {
            if (SearchCompleted != null) { SearchCompleted(this, e); }
        }

        #endregion

        #region Helper Methods

        internal IInputDataHandler GetInputDataHandler()
        {
            return this.inputDataHandler;
        }

        internal IOutputDataHandler GetOutputDataHandler()
        {
            return this.outputDataHandler;
        }

        /// <summary>
        /// Returns the shared static instance. It is non-null once any constructor has run.
        /// </summary>
        internal static SignedDocumentQueue GetLicenseChecker()
        {
            return licenseChecker;
        }

        internal IProcessingContext GetProcessingContext()
        {
            return this.processingContext;
        }

        /// <summary>
        /// This is the common path for all Sign overloads. Any failure, including a failed
        /// CheckCondition, is rethrown as GalnoRasSignatureException wrapping the original
        /// exception. The provider stream, output stream and option sizes are released in every
        /// case.
        /// </summary>
        internal T ExecuteSign<T>(SignatureDocument provider, OutputStreamContext outputStreamContext, SignatureOptionsCollection collection, LoadOptions loadOptions, SaveOptions saveOptions)
            where T : class
        {
            T signedItemsSet = default(T);

            try
            {
                // TryAdd is keyed by the provider's FilePath. When it returns false,
                // CheckCondition throws before any handler is opened, and the catch block below
                // wraps that exception.
                var isLicenseValid = GetLicenseChecker().TryAdd(provider.FilePath);
                CheckCondition(isLicenseValid, StringDecryptor.GetString(-2029202461));

                // The index is rebuilt and the config attached before HandlerFactory.Open, so the
                // opened handler sees the collection in that state.
                collection.RebuildIndex();
                collection.SetConfig(SignatureConfig);
                SignatureHandlerBase<T> sa = HandlerFactory<T>.Open(provider, outputStreamContext, collection, loadOptions, saveOptions);

                // Open may return null. CheckCondition throws in that case, so sa is never null
                // when CanSignAll is called.
                var isSignAssistantCreated = sa != null;
                CheckCondition(isSignAssistantCreated, StringDecryptor.GetString(-2029202651));

                // This check fails with the same message as a missing handler, so callers cannot
                // tell the two cases apart by message.
                var canSignAll = sa.CanSignAll(collection);
                CheckCondition(canSignAll, StringDecryptor.GetString(-2029202651));

                // sign events
                sa.AddProcessStartHandler(new ProcessStartEventHandler(RaiseSignatureStarted));
                // The handler methods are wrapped in delegates so that the events sa raises are
                // re-raised through this handler's public events.
                sa.AddProcessProgressHandler(new ProcessProgressEventHandler(RaiseSignatureProgress));
                sa.AddProcessCompleteHandler(new ProcessCompleteEventHandler(RaiseSignatureCompleted));

                signedItemsSet = sa.GetSignTasks(collection);

                // A newly created delegate still removes the earlier subscription, because .NET
                // delegate equality compares target and method. This removal runs only when
                // GetSignTasks returns normally.
                sa.RemoveProcessStartHandler(new ProcessStartEventHandler(RaiseSignatureStarted));
                sa.RemoveProcessProgressHandler(new ProcessProgressEventHandler(RaiseSignatureProgress));
                sa.RemoveProcessCompleteHandler(new ProcessCompleteEventHandler(RaiseSignatureCompleted));
            }
            catch (System.Exception ex)
            {
                // Every exception is wrapped, including a GalnoRasSignatureException thrown
                // inside the try block. Callers therefore get one extra level of wrapping, with
                // the message copied from the inner exception.
                throw new GalnoRasSignatureException(ex, ex.Message);
            }
            finally
            {
                // This block runs on both success and failure. It frees the collection's
                // resources, closes the provider's and the output context's streams, and resets
                // the size on the load and save options passed in.
                collection.ClearAllResources();
                provider.ReleaseStream();
                outputStreamContext.ReleaseStream();
                loadOptions.ResetSize();
                saveOptions.ResetSize();
            }

            return signedItemsSet;
        }

        /// <summary>
        /// This is the common path for all Verify overloads. The license check and exception
        /// wrapping are the same as in ExecuteSign, but nothing is written, so no output context is
        /// used.
        /// </summary>
        internal VerificationResult ExecuteVerify(SignatureDocument provider, VerifyOptionsCollection collection, LoadOptions loadOptions)
        {
            VerificationResult verificationResult = new VerificationResult();
            verificationResult.SetIsValid(false);

            try
            {
                var isLicenseValid = GetLicenseChecker().TryAdd(provider.FilePath);
                CheckCondition(isLicenseValid, StringDecryptor.GetString(-2029202461));

                collection.SetConfig(SignatureConfig);
                // Verification produces no output, so Open receives a null output context and a
                // new SaveOptions.
                SignatureHandlerBase<string> sa = HandlerFactory<string>.Open(provider, null, collection, loadOptions, new SaveOptions());

                var isSignAssistantCreated = sa != null;
                CheckCondition(isSignAssistantCreated, StringDecryptor.GetString(-2029202651));

                // verify events
                sa.AddProcessStartHandler(new ProcessStartEventHandler(RaiseVerificationStarted));
                sa.AddProcessProgressHandler(new ProcessProgressEventHandler(RaiseVerificationProgress));
                sa.AddProcessCompleteHandler(new ProcessCompleteEventHandler(RaiseVerificationCompleted));

                // This assignment replaces the result created above. The earlier instance is
                // returned only if this line is never reached, and in that case an exception is
                // thrown instead.
                verificationResult = sa.CreateVerifyDocument(collection);

                sa.RemoveProcessStartHandler(new ProcessStartEventHandler(RaiseVerificationStarted));
                sa.RemoveProcessProgressHandler(new ProcessProgressEventHandler(RaiseVerificationProgress));
                sa.RemoveProcessCompleteHandler(new ProcessCompleteEventHandler(RaiseVerificationCompleted));
            }
            catch (System.Exception ex)
            {
                throw new GalnoRasSignatureException(ex, ex.Message);
            }
            finally
            {
                // The collection's pages are reset and the provider stream released whether or not
                // verification succeeded.
                collection.ResetAllPages();
                provider.ReleaseStream();
            }

            return verificationResult;
        }

        /// <summary>
        /// This is the common path for all Search overloads. It has the same shape as
        /// ExecuteVerify, but the result comes from CreateSearchDocument.
        /// </summary>
        internal SearchResult ExecuteSearch(SignatureDocument provider, SearchOptionsCollection collection, LoadOptions loadOptions)
        {
            SearchResult searchResult = new SearchResult();

            try
            {
                var isLicenseValid = GetLicenseChecker().TryAdd(provider.FilePath);
                CheckCondition(isLicenseValid, StringDecryptor.GetString(-2029202461));

                collection.SetConfig(SignatureConfig);
                // Searching writes nothing, so Open receives a null output context and a new
                // SaveOptions.
                SignatureHandlerBase<string> sa = HandlerFactory<string>.Open(provider, null, collection, loadOptions, new SaveOptions());

                var isSignAssistantCreated = sa != null;
                CheckCondition(isSignAssistantCreated, StringDecryptor.GetString(-2029202651));

                // search events
                sa.AddProcessStartHandler(new ProcessStartEventHandler(RaiseSearchStarted));
                sa.AddProcessProgressHandler(new ProcessProgressEventHandler(RaiseSearchProgress));
                sa.AddProcessCompleteHandler(new ProcessCompleteEventHandler(RaiseSearchCompleted));

                searchResult = sa.CreateSearchDocument(collection);

                sa.RemoveProcessStartHandler(new ProcessStartEventHandler(RaiseSearchStarted));
                sa.RemoveProcessProgressHandler(new ProcessProgressEventHandler(RaiseSearchProgress));
                sa.RemoveProcessCompleteHandler(new ProcessCompleteEventHandler(RaiseSearchCompleted));
            }
            catch (System.Exception ex)
            {
                throw new GalnoRasSignatureException(ex, ex.Message);
            }
            finally
            {
                // The collection's matches are reset in the finally block, so this happens even
                // when the search threw.
                collection.ResetAllMatches();
                provider.ReleaseStream();
            }

            return searchResult;
        }

        /// <summary>
        /// The message is passed with an empty argument array. The call is expected to throw, and
        /// CheckCondition relies on that to stop the Execute method.
        /// </summary>
        internal void ReportError(string message)
        {
            SignatureErrors.ThrowFormatted(message, new object[0]);
        }

        /// <summary>
        /// Nothing happens when the condition is true. When it is false, ReportError throws, and
        /// inside the Execute methods the catch block wraps that exception.
        /// </summary>
        internal void CheckCondition(bool condition, string message)
        {
            if (!condition)
            {
                this.ReportError(message);
            }
        }

        #endregion

        #endregion
    }
}
