/*
 * Represents a loaded document at the root of a part tree, holding its source stream slice, the
 * watermarker settings, one change handler and a list of extra disposables, while its abstract
 * members let each format write itself out, report info, apply watermarks and render previews.
 * Saving rewinds and empties the source, writes the document into the source's base stream through
 * a format's SaveAs, then raises the change handler. The Load overloads run Prepare, which calls
 * the OnPrepare hook only outside evaluation mode, before SaveAs. Disposal releases the source and
 * each registered resource, and a repeated call does nothing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Watermark.Common;
using GalnoRas.Watermark.Exceptions;
using GalnoRas.Watermark.Options;
using GalnoRas.Watermark.Search.Objects;
namespace GalnoRas.Watermark.Contents
{
    /// <summary>
    /// Watermark content.
    /// </summary>
    [ComVisible(false)]
    public abstract class Content : ContentPart, IDisposable
    {
        #region FIELDS

        /// <summary>
        /// Set once Dispose(bool) has run, so any later call returns at once.
        /// </summary>
        private bool FIsDisposed;
        private readonly WatermarkerSettings FWatermarkerSettings;
        /// <summary>
        /// Extra resources released together with this content; AddDisposable keeps each one at
        /// most once, so Dispose never disposes the same object twice from this list.
        /// </summary>
        private readonly List<IDisposable> FResources = new List<IDisposable>();
        /// <summary>
        /// Holds a single handler; SetChangedHandler replaces it rather than combining delegates.
        /// </summary>
        private EventHandler FChanged;
        private StreamSlice FSource;

        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Passes null as parent so this object is the root where ContentPart.GetContent stops
        /// climbing. The load is counted through EvaluationLimits before any field is set, so if
        /// that call throws, no settings or source are stored.
        /// </summary>
        internal Content(StreamSlice source, IWatermarkApplier watermarkApplier, LoadOptions loadOptions, WatermarkerSettings watermarkerSettings)
            : base(null, watermarkApplier)
        {
            EvaluationLimits.CountDocumentLoad();
            FWatermarkerSettings = watermarkerSettings;
            SetSource(source);
        }
        #endregion

        #region CUSTOM PROPERTIES

        internal WatermarkerSettings GetSettings2()
        {
            return FWatermarkerSettings;
        }

        /// <summary>
        /// Gets the searchable objects.
        /// </summary>
        internal SearchableObjects GetSearchableObjects()
        {
            return FWatermarkerSettings.SearchableObjects;
        }

        /// <summary>
        /// Writes through to the settings object given at construction, so later reads of
        /// searchable objects through it see the new value.
        /// </summary>
        internal void SetSearchableObjects(SearchableObjects value)
        {
            FWatermarkerSettings.SearchableObjects = value;
        }

        /// <summary>
        /// Occurs when associated content part was changed.
        /// </summary>
        internal EventHandler GetChangedHandler()
        {
            return FChanged;
        }

        internal void SetChangedHandler(EventHandler value)
        {
            FChanged = value;
        }

        /// <summary>
        /// Gets the source stream of the content.
        /// </summary>
        internal StreamSlice GetSource()
        {
            return FSource;
        }

        private void SetSource(StreamSlice value)
        {
            FSource = value;
        }
        #endregion

        #region CUSTOM METHODS
        /// <summary>
        /// Writes the document out: a null or empty path is rejected before any work, then Prepare
        /// lets the format run its hook and SaveAs writes to the path.
        /// </summary>
        internal void Load(string filePath)
        {
            ArgumentGuard2.RequireNotNullOrEmpty("filePath", filePath);

            Prepare();
            SaveAs(filePath);
        }

        /// <exception cref="System.ArgumentNullException">stream is null.</exception>
        internal void Load(System.IO.Stream stream)
        {
            ArgumentGuard2.RequireNotNull("stream", stream);

            Prepare();
            SaveAs(stream);
        }

        /// <summary>
        /// Rewinds the source and sets its length to zero so the write starts on an empty stream,
        /// then goes through Load(Stream), which also runs Prepare; listeners are told only after
        /// the write has finished.
        /// </summary>
        internal virtual void Save()
        {
            GetSource().SeekToStart();
            GetSource().SetLength(0L);

            Load(GetSource().GetBaseStream());
            RaiseChanged();
        }

        /// <summary>
        /// Works like Save but passes explicit save options and bypasses Load, so Prepare and the
        /// OnPrepare hook are not run on this path.
        /// </summary>
        internal virtual void Save2(SaveOptions saveOptions)
        {
            GetSource().SeekToStart();
            GetSource().SetLength(0L);

            SaveAs(GetSource().GetBaseStream(), saveOptions);
            RaiseChanged();
        }

        /// <summary>
        /// Releases all resources used by the current Content object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        internal virtual void OnPrepare()
        {
        }

        /// <summary>
        /// In evaluation mode the OnPrepare hook is skipped entirely.
        /// </summary>
        internal void Prepare()
        {
            if (!EvaluationLimits.IsEvaluationMode())
            {
                OnPrepare();
            }
        }

        #endregion

        #region INTERNAL METHODS
        internal void AddDisposable(IDisposable resource)
        {
            if (!FResources.Contains(resource)) FResources.Add(resource);
        }

        /// <summary>
        /// Opens the file read-only while letting others read it too; the stream is closed when the
        /// call returns, after the metadata has been read.
        /// </summary>
        internal static FocusSettings LoadDocument(string filePath)
        {
            using (var file = System.IO.File.Open(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
            {
                return LoadDocument(file);
            }
        }

        /// <summary>
        /// Returns FocusSettings.Default both when no loader matches the stream and when anything
        /// inside throws, so no exception from loading reaches the caller.
        /// </summary>
        internal static FocusSettings LoadDocument(System.IO.Stream stream)
        {
            try
            {
                IContentLoader loader = LoaderFactory.GetInstance().GetLoader(new StreamSlice(stream, false));
                return (loader == null) ? FocusSettings.Default : loader.Metadata();
            }
            catch
            {
                return FocusSettings.Default;
            }
        }

        internal bool RemoveDisposable(IDisposable resource)
        {
            return FResources.Remove(resource);
        }

        /// <summary>
        /// The handler gets this content as sender and a fresh EventArgs; with no handler set
        /// nothing happens.
        /// </summary>
        internal void RaiseChanged()
        {
            if (GetChangedHandler() != null)
            {
                GetChangedHandler()(this, new EventArgs());
            }
        }
        #endregion

        internal abstract IDocumentInfo GetDocumentInfo();
        internal abstract FileType GetFileType();
        internal abstract void SaveAs(string filePath);
        internal abstract void SaveAs(System.IO.Stream stream);
        internal abstract void SaveAs(string filePath, SaveOptions saveOptions);
        internal abstract void SaveAs(System.IO.Stream stream, SaveOptions saveOptions);

        internal abstract void ApplyWatermark(Watermark watermark, WatermarkOptions watermarkOptions);

        internal abstract void GeneratePreview(PreviewOptions previewOptions);

        #region Dispose pattern

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (FIsDisposed) return;

            // With disposing false only the flag below is set; managed objects are left untouched.
            if (disposing)
            {
                // The source is disposed only if it does not already report itself disposed; then
                // each registered resource is disposed in the order added, and the list is cleared
                // so it keeps no disposed objects.
                if (!GetSource().GetDisposed()) GetSource().Dispose();
                foreach (IDisposable resource in FResources)
                {
                    resource.Dispose();
                }

                FResources.Clear();
            }

            FIsDisposed = true;
        }
        #endregion
    }
}
