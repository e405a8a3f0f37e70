using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using GalnoRas.Annotation.Exceptions;
using GalnoRas.Annotation.Models;
using GalnoRas.Annotation.Models.AnnotationModels;
using GalnoRas.Annotation.Options;
using System.Xml.Serialization;
using System.Globalization;
using System;

namespace GalnoRas.Annotation
{
    /// <summary>
    /// Provides methods for adding visual annotations to documents
    /// </summary>
    [ComVisible(false)]
    public class Annotator : IDisposable
    {
        #region Variables

        private List<AnnotationBase> _annotations;
        private bool _leaveFileStreamOpen;
        private DocumentType _documentType;
        private StreamSource3 _documentData;
        private LoadOptions _loadOptions;
        /// <summary>
        /// These default settings are used by constructors that take no settings argument.
        /// </summary>
        private AnnotatorSettings _settings = new AnnotatorSettings();
        /// <summary>
        /// Log messages are localized with a fixed en-US culture regardless of the thread culture.
        /// </summary>
        private readonly CultureInfo _culture = new CultureInfo("en-US");
        private readonly ICultureFormatter _localization = new MessageSource();
        private readonly ConstantSingleton _logHandler = ConstantSingleton.GetInstance();
        /// <summary>
        /// Initialize replaces this with the versions read from the document.
        /// </summary>
        private VersionsList _versionsList = new VersionsList();

        /// <summary>
        /// File types available to store multiple version annotations
        /// </summary>
        private readonly List<DocumentType> _documentsWithMultipleVersions = new List<DocumentType> { DocumentType.Words, DocumentType.Cells, DocumentType.Images };

        /// <summary>
        /// Container for rendered pages
        /// </summary>
        private Document _document;

        #endregion

        #region c-tor

        /// <summary>
        /// Initializes a new instance of the <see cref="Annotator"/> class.
        /// Create Annotator for document
        /// </summary>
        /// <param name="filePath">Document path</param>
        /// <exception cref="ArgumentNullException"></exception>
        public Annotator(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentNullException("filePath");
            }

            _documentData = new StreamSource3(filePath);
            Initialize();
            LogConstructorStart("(string)");
        }

        /// <summary>
        /// Create Annotator for document
        /// </summary>
        /// <param name="filePath">Document path</param>
        /// <param name="loadOptions">Document load options</param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
        public Annotator(string filePath, LoadOptions loadOptions)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentNullException("filePath");
            }

            if (loadOptions == null)
            {
                throw new ArgumentNullException("loadOptions");
            }

            _documentData = new StreamSource3(filePath);
            _loadOptions = loadOptions;

            Initialize();
            LogConstructorStart("(string, LoadOptions)");
        }

        /// <summary>
        /// Create Annotator for document
        /// </summary>
        /// <param name="filePath">Document path</param>
        /// <param name="settings">Annotator settings</param>
        /// <exception cref="ArgumentNullException"></exception>
        public Annotator(string filePath, AnnotatorSettings settings)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentNullException("filePath");
            }

            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            _documentData = new StreamSource3(filePath);
            _settings = settings;

            Initialize();
            LogConstructorStart("(string, AnnotatorSettings)");
        }

        /// <summary>
        /// Create Annotator for document
        /// </summary>
        /// <param name="filePath">Document path</param>
        /// <param name="loadOptions">Document load options</param>
        /// <param name="settings">Annotator settings</param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
        public Annotator(string filePath, LoadOptions loadOptions, AnnotatorSettings settings)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentNullException("filePath");
            }

            if (loadOptions == null)
            {
                throw new ArgumentNullException("loadOptions");
            }

            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            _documentData = new StreamSource3(filePath);
            _loadOptions = loadOptions;
            _settings = settings;

            Initialize();
            LogConstructorStart("(string, LoadOptions, AnnotatorSettings)");
        }

        /// <summary>
        /// Create Annotator for document
        /// </summary>
        /// <param name="document">Document stream</param>
        /// <exception cref="ArgumentNullException"></exception>
        public Annotator(Stream document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            _documentData = new StreamSource3(document);
            Initialize();
            LogConstructorStart("(Stream)");
        }

        /// <summary>
        /// Create Annotator for document
        /// </summary>
        /// <param name="document">Document stream</param>
        /// <param name="loadOptions">Document load options</param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
        public Annotator(Stream document, LoadOptions loadOptions)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            if (loadOptions == null)
            {
                throw new ArgumentNullException("loadOptions");
            }

            _documentData = new StreamSource3(document);
            _loadOptions = loadOptions;

            Initialize();
            LogConstructorStart("(Stream, LoadOptions)");
        }

        /// <summary>
        /// Create Annotator for document
        /// </summary>
        /// <param name="document">Document stream</param>
        /// <param name="settings">Annotator settings</param>
        /// <exception cref="ArgumentNullException"></exception>
        public Annotator(Stream document, AnnotatorSettings settings)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            _documentData = new StreamSource3(document);
            _settings = settings;

            Initialize();
            LogConstructorStart("(Stream, AnnotatorSettings)");
        }

        /// <summary>
        /// Create Annotator for document
        /// </summary>
        /// <param name="document">Document stream</param>
        /// <param name="loadOptions">Document load options</param>
        /// <param name="settings">Annotator settings</param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
        public Annotator(Stream document, LoadOptions loadOptions, AnnotatorSettings settings)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            if (loadOptions == null)
            {
                throw new ArgumentNullException("loadOptions");
            }

            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            _documentData = new StreamSource3(document);
            _loadOptions = loadOptions;
            _settings = settings;

            Initialize();
            LogConstructorStart("(Stream, LoadOptions, AnnotatorSettings)");
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets Document container
        /// </summary>
        public Document Document { get { return _document; } private set { _document = value; } }

        /// <summary>
        /// Gets or sets rotation document
        /// </summary>
        public RotationDocument? Rotation { get; set; }

        /// <summary>
        /// Lets set specific page value to process
        /// </summary>
        public int ProcessPages { get; set; }

        #endregion

        /// <summary>
        /// Initialization of variables
        /// </summary>
        private void Initialize()
        {
            var stream = _documentData.GetStream(false);
            if (_loadOptions != null)
            {
                FontConfigurator.ConfigureAllFontSources(_loadOptions.FontDirectories);
                if (!string.IsNullOrEmpty(_loadOptions.Password))
                {
                    Document = new Document(stream, _loadOptions.Password);
                }
                else
                {
                    Document = new Document(stream);
                }
            }
            else
            {
                Document = new Document(stream);
            }
            Document.SetCache(_settings.Cache);
            _documentType = DocumentTypeDetector.DetectDocumentType(Document);
            // An undefined type is rejected before any type-specific annotator is created.
            if (_documentType == DocumentType.Undefined) throw new FileTypeNotSupportedException("File type is Undefined");
            // A document with no stored annotations yields null here, which is replaced by an
            // empty VersionsList.
            _versionsList = AnnotatorFactory.CreateAnnotator(_documentType).Deserialize(Document) ?? new VersionsList();
            _annotations = new List<AnnotationBase>();

            // A requested version that is not among the stored keys falls back to the last version
            // key instead of failing.
            if (_loadOptions?.Version != null && _loadOptions.Version.ToString() != "")
            {
                List<object> versionKeys = GetVersionsList();
                _versionsList.Version = versionKeys.Contains(_loadOptions.Version) ? _loadOptions.Version : _versionsList.GetLastVersionKey();
                _annotations = _versionsList.GetVersion(_versionsList.Version);
            }
            else
            {
                // With no version requested, the parameterless GetVersion() supplies the list, and
                // the current key is the last one.
                _annotations = _versionsList.GetVersion();
                _versionsList.Version = _versionsList.GetLastVersionKey();
            }

            // Duplicate Ids are resolved on load, so Update and Remove by Id address a single
            // annotation.
            RemoveAnnotationIdDuplicates(_annotations);
            Logger2.SetLogger(_settings.Logger);

            if (License.IsMetered)
            {
                // The stream opened at the start of Initialize is measured for metering.
                Metered.GetProcessedFileSize(stream.Length);
                RuntimeBridge.GetInstance().Refresh();
            }
        }

        /// <summary>
        /// Logs constructor start
        /// </summary>
        private void LogConstructorStart(string strConstructor)
        {
            _logHandler.Log(string.Format("{0} {1}{2}", GetType(), _localization.LocalizeWithCulture("CONSTRUCTOR.WITH.PARAMETERS.STARTED", _culture), strConstructor), LogLevel2.Info, null);
        }

        /// <summary>
        /// Save annotated document to the source stream
        /// </summary>
        /// <returns></returns>
        public void Save()
        {
            Save(Document.Stream);
        }

        /// <summary>
        /// Save annotated document to the source stream
        /// </summary>
        /// <returns></returns>
        public void Save(SaveOptions saveOptions)
        {
            Save(Document.Stream, saveOptions);
        }

        /// <summary>
        /// Save annotated document to stream
        /// </summary>
        /// <returns></returns>
        public void Save(Stream document)
        {
            Save(document, new SaveOptions());
        }

        /// <summary>
        /// Save annotated document to Physical file
        /// </summary>
        /// <returns></returns>
        public void Save(string filePath)
        {
            Save(filePath, new SaveOptions());
        }

        /// <summary>
        /// Removes annotations whose type is not selected in the save options
        /// </summary>
        /// <param name="annotations">Received annotations</param>
        /// <param name="saveOptions">Save options</param>
        private void FilterEmptyOutput(List<AnnotationBase> annotations, SaveOptions saveOptions)
        {
            // Removing selected elements from the list
            for (var i = annotations.Count - 1; i >= 0; i--)
            {
                // An annotation stays only when every bit of its Type is present in
                // AnnotationTypes. If AnnotationTypes holds types A and B, an annotation of type C
                // is removed. Iterating backwards keeps RemoveAt from shifting entries not yet
                // visited.
                if (saveOptions != null && (saveOptions.AnnotationTypes & annotations[i].Type) != annotations[i].Type)
                {
                    annotations.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Save annotated document to stream
        /// </summary>
        /// <returns></returns>
        public void Save(Stream document, SaveOptions saveOptions)
        {
            // A read-only target is rejected before any annotation state is changed.
            if (!document.CanWrite) throw new NotSupportedException("Stream not Writable");
            if (DoubleHolder.ThirdInstance.IsActive() && (NativeCallHelper.InvokeNative(typeof(License).FullName) & 191) != 181)
            {
                return;
            }
            RemoveAnnotationIdDuplicates(_annotations);
            bool saveOnOriginalStream = false;
            // The serializers read from Document.Stream, so output for the source stream is built
            // in a separate MemoryStream and copied back afterwards.
            if (document == Document.Stream)
            {
                saveOnOriginalStream = true;
                document = new MemoryStream();
            }
            
            // An empty type mask means no annotation type is kept. The list is emptied, stored as
            // a version, and written by Serialize without the watermark pass.
            if (saveOptions != null && saveOptions.AnnotationTypes == 0)
            {
                // This clears the live list, so Get() returns an empty list after such a save.
                _annotations.Clear();
                _versionsList.AddVersion(saveOptions.Version, _annotations);
                if (_documentsWithMultipleVersions.Contains(_documentType) && _versionsList.VersionsDictionary.Count > 1)
                {
                    _versionsList.Version = _versionsList.GetPenultimateVersionKey();
                }
                else
                {
                    _versionsList.Version = _versionsList.GetVersionKeyByValue(_annotations);
                }
                AnnotatorFactory.CreateAnnotator(_documentType).Serialize(document, Document, _versionsList);
            }
            else
            {
                // Filtering works in place on the live list, so removed types are also gone from
                // Get() afterwards.
                if (saveOptions != null)
                {
                    // Removing selected annotation types from the list
                    FilterEmptyOutput(_annotations, saveOptions);
                }
                if (saveOptions != null && saveOptions.Version != null)
                {
                    _versionsList.AddVersion(saveOptions.Version, _annotations);
                }
                else
                {
                    _versionsList.AddVersion(_annotations);
                }
                // For Words, Cells and Images with more than one stored version, the current key
                // becomes the penultimate one. This is the key RemoveMetadataFromDocument
                // serializes with before it is reset below.
                if (_documentsWithMultipleVersions.Contains(_documentType) && _versionsList.VersionsDictionary.Count > 1)
                {
                    _versionsList.Version = _versionsList.GetPenultimateVersionKey();
                }
                // RemoveMetadataFromDocument replaces Document with one over a new MemoryStream.
                // The source stream is kept here so it can be reattached once that temporary
                // stream is closed.
                Stream documentStreamTemp = Document.Stream;
                // Delete metadata from Document
                RemoveMetadataFromDocument();
                // This is reset after metadata removal, so the watermark pass uses the key whose
                // annotations match the current list.
                _versionsList.Version = _versionsList.GetVersionKeyByValue(_annotations);
                // Page count and rotation must be applied after RemoveMetadataFromDocument,
                // because that creates a new Document and would drop them.
                Document.SetPageCount(ProcessPages);
                Document.SetRotation(Rotation);
                AnnotatorFactory.CreateAnnotator(_documentType).SerializeAsWatermark(document, Document, _versionsList, saveOptions);
                Document.Stream.Close();
                Document.SetStream(documentStreamTemp);
            }

            if (License.IsMetered)
            {
                // Metering counts the length of the written output, as the constructor counted the
                // input.
                Metered.GetProcessedFileSize(document.Length);
                RuntimeBridge.GetInstance().Refresh();
            }

            if (saveOnOriginalStream && Document.Stream != null)
            {
                // Both streams are rewound so the whole output is copied from the start of the
                // source.
                document.Position = 0;
                Document.Stream.Position = 0;
                // Truncating first keeps a shorter result from leaving stale bytes of the old
                // document after the copied content.
                Document.Stream.SetLength(0);
                DocumentTypeDetector.CopyStream(document, Document.Stream);
            }
            
            // The file-path overload sets this flag, so the FileStream it opened is closed here.
            if (_leaveFileStreamOpen)
            {
                document.Close();
            }
            // After any save, the Annotator no longer holds the source stream, and the source's
            // resources are released.
            Document.SetStream((Stream)null);
            _documentData.ReleaseResources();
            _logHandler.Log(_localization.LocalizeWithCulture("COMMON.DOCUMENT.WAS.SAVED", _culture), LogLevel2.Info, null);
        }

        /// <summary>
        /// Save annotated document to Physical file
        /// </summary>
        /// <returns></returns>
        public void Save(string filePath, SaveOptions saveOptions)
        {
            // When saving to the file the document was loaded from, the in-place path is used.
            // This avoids re-creating that file with FileMode.Create while it is still open for
            // reading.
            if (Document.Stream is FileStream currentStorage && currentStorage != null &&
                Path.GetFullPath(filePath).Equals(currentStorage.Name))
            {
                // The target is the file the document was loaded from
                Save(saveOptions);
                return;
            }
            _leaveFileStreamOpen = true;
            // FileMode.Create creates the file or truncates an existing one.
            using (var fileStream = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite))
            {
                Save(fileStream, saveOptions);
            }
        }

        /// <summary>
        /// Dispose annotator
        /// </summary>
        public void Dispose()
        {
            // The document's stream is detached before the source is disposed.
            Document.SetStream((Stream)null);
            _documentData.Dispose();
            GC.SuppressFinalize(this);
        }

        #region  Annotations


        /// <summary>
        /// Add single annotation model
        /// </summary>
        /// <param name="annotation"></param>
        public void Add(AnnotationBase annotation)
        {
            // An unsupported type throws before the list changes. In Add(List), annotations added
            // before the failing one stay added.
            List<AnnotationType> types = AnnotationTypeRegistry.GetAnnotationTypes(_documentType);
            if (!types.Contains(annotation.Type))
                throw new Exceptions.IOException(string.Format("Document '{0}' doesn't support '{1}' component", _documentType, annotation.Type));

            // Replies are filtered before the annotation is stored.
            annotation.Replies = ReplyFilter.FilterReplies(annotation.Replies);
            _annotations.Add(annotation);

            _logHandler.Log(string.Format("{0} - {1}", _localization.LocalizeWithCulture("COMMON.ANNOTATION.WAS.ADDED", _culture), annotation.Type), LogLevel2.Info, null);
        }

        /// <summary>
        /// Add the list of annotations
        /// </summary>
        public void Add(List<AnnotationBase> annotations)
        {
            foreach (var annotation in annotations)
                this.Add(annotation);

            _logHandler.Log(string.Format("{0} - {1}", _localization.LocalizeWithCulture("COMMON.ANNOTATIONS.WAS.ADDED", _culture), annotations.Count), LogLevel2.Info, null);
        }

        /// <summary>
        /// Update annotation in the annotations list
        /// </summary>
        public void Update(AnnotationBase newAnnotation)
        {
            // Only the first annotation with a matching Id is replaced, and it keeps its position.
            // If there is no match, an error is logged and nothing is thrown.
            int index = _annotations.FindIndex(item => item.Id == newAnnotation.Id);
            if (index == -1)
            {
                _logHandler.Log(string.Format("{0} - {1}", _localization.LocalizeWithCulture("ANNOTATION.WAS.NOT.FOUND", _culture), newAnnotation.Type), LogLevel2.Error, null);
                return;
            }
            _annotations[index] = newAnnotation;
            _logHandler.Log(_localization.Localize("COMMON.ANNOTATIONS.UPDATED.WITH.ANNOTATION"), LogLevel2.Info, null);
        }

        /// <summary>
        /// Remove annotation attributes (metadata) from document
        /// </summary>
        private void RemoveMetadataFromDocument()
        {
            var stream = new MemoryStream();
            AnnotatorFactory.CreateAnnotator(_documentType).Serialize(stream, Document, _versionsList);
            var savedDocumentPassword = Document.Password;
            // The document is rebuilt from its serialized form with the same password, so
            // protected documents can still be opened.
            Document = new Document(stream, savedDocumentPassword);
            _logHandler.Log(_localization.Localize("COMMON.REMOVED.METADATA"), LogLevel2.Info, null);
        }

        /// <summary>
        /// Update the annotations list
        /// </summary>
        public void Update(List<AnnotationBase> annotations)
        {
            // A null or empty list is ignored. A non-empty list is kept by reference, so later
            // changes by the caller affect what is saved.
            if (annotations != null && annotations.Count > 0)
            {
                _annotations = annotations;
            }
            _logHandler.Log(_localization.Localize("COMMON.ANNOTATIONS.UPDATED.WITH.LIST"), LogLevel2.Info, null);
        }

        /// <summary>
        /// Remove annotation by annotation Id
        /// </summary>
        public void Remove(int annotationId)
        {
            // If no annotation has this Id, Find returns null and List.Remove(null) removes
            // nothing.
            _annotations.Remove(_annotations.Find(item => item.Id == annotationId));

            _logHandler.Log(string.Format("{0} - {1}", _localization.Localize("COMMON.ANNOTATION.REMOVED"), annotationId), LogLevel2.Info, null);
        }

        /// <summary>
        /// Remove annotation
        /// </summary>
        public void Remove(AnnotationBase annotation)
        {
            _annotations.Remove(annotation);

            _logHandler.Log(string.Format("{0} - {1}", _localization.Localize("COMMON.ANNOTATION.REMOVED"), annotation.Id), LogLevel2.Info, null);
        }

        /// <summary>
        /// Remove annotation by list of annotation Ids
        /// </summary>
        public void Remove(List<int> annotationIds)
        {
            // Every annotation whose Id is in the list is removed, including repeated Ids.
            _annotations.RemoveAll(item => annotationIds.Contains(item.Id));

            _logHandler.Log(string.Format("{0} - {1}", _localization.Localize("COMMON.ANNOTATION.REMOVED"), annotationIds.Count), LogLevel2.Info, null);
        }

        /// <summary>
        /// Remove annotation list
        /// </summary>
        public void Remove(List<AnnotationBase> annotationsToDelete)
        {
            // Entries are copied first, so the internal list returned by Get() can be passed here
            // without being modified during its own enumeration.
            List<AnnotationBase> deleteList = new List<AnnotationBase>();
            foreach (var annotation in annotationsToDelete)
                deleteList.Add(annotation);

            foreach (var annotation in deleteList)
                this.Remove(annotation);
        }

        /// <summary>
        /// Gives the Annotations list
        /// </summary>
        /// <returns></returns>
        public List<AnnotationBase> Get()
        {
            _logHandler.Log(_localization.Localize("COMMON.ANNOTATIONS.RECEIVED"), LogLevel2.Info, null);
            // The internal list is returned by reference, so changes made by the caller are saved.
            return _annotations;
        }

        /// <summary>
        /// Gives the List of all the versions associated to the current file
        /// </summary>
        /// <returns></returns>
        public List<object> GetVersionsList()
        {
            _logHandler.Log(_localization.Localize("COMMON.ANNOTATIONS.RECEIVED"), LogLevel2.Info, null);
            // The keys are copied, so changing the returned list leaves the stored versions
            // unchanged.
            return new List<object>(_versionsList.VersionsDictionary.Keys);
        }

        /// <summary>
        /// Gives the Annotations list of all the annotations associated with a version
        /// </summary>
        /// <param name="version">version name</param>
        /// <returns></returns>
        public List<AnnotationBase> GetVersion(object version)
        {
            _logHandler.Log(_localization.Localize("COMMON.ANNOTATIONS.RECEIVED"), LogLevel2.Info, null);
            return _versionsList.GetVersion(version);
        }

        /// <summary>
        /// Gives the Annotations list by annotation type
        /// </summary>
        /// <returns></returns>
        public List<AnnotationBase> Get(AnnotationType type)
        {
            return _annotations.FindAll(item => item.Type == type);
        }

        /// <summary>
        /// Import annotations from the document's meta data and save to the XML file
        /// </summary>
        /// <param name="outputPath"></param>
        public void ImportAnnotationsFromDocument(string outputPath)
        {
            // The current annotation list is written as XML, replacing any existing file at
            // outputPath.
            Serialize(Get(), outputPath);
        }

        /// <summary>
        /// Writes the serialized XML to specified items & to specified filePath
        /// </summary>
        /// <param name="filePath">Location to write items</param>
        private static void Serialize<T>(T items, string filePath)
        {
            // By using XmlSerializer(Type): Initializes a new instance of the XmlSerializer class that can serialize objects of the specified type into XML documents, 
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            // The Create value specifies that the operating system should create a new file. If the file already exists, it will be overwritten. 
            using (FileStream writer = new FileStream(filePath, FileMode.Create))
            {
                // Trancates the content before writing it.
                writer.SetLength(0);
                // Serializes the specified annotations items to the file out the specified file.
                serializer.Serialize(writer, items);
            }
        }

        /// <summary>
        /// Remove annotations id duplicates
        /// </summary>
        /// <param name="annotations"></param>
        private void RemoveAnnotationIdDuplicates(List<AnnotationBase> annotations)
        {
            foreach (var annotation in annotations)
            {
                int id = 0;
                // An Id is renumbered only while another annotation shares it, counting up from 0
                // until the value is unique. For Ids [3, 3], the first gets 0 and the second keeps
                // 3. For [0, 0, 1], the first tries 0 (taken), then 1 (taken), then gets 2, giving
                // [2, 0, 1].
                while (annotations.Exists(x => x.Id == annotation.Id && x != annotation))
                {
                    // Only the Id property changes and the list's structure does not, so the
                    // enclosing foreach is not invalidated.
                    annotation.Id = id++;
                }
            }
        }

        #endregion
    }
}
