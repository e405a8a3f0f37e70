/*
 * Exposes OLE objects embedded in a spreadsheet as attachments with content, preview image, link
 * state, alternative text, and a position and size in points. SpreadsheetAttachmentCollection
 * wraps each object of an Aspose OleObjectCollection at construction and adds linked objects via
 * AddLink. When an item is removed from the list, it also deletes the matching OLE object from the
 * underlying collection. Position setters convert points to pixels and round, while width and
 * height are written in points; all four reject negative values. Aspose InvalidData errors become
 * ArgumentException through a shared helper.
 */
using GalnoRas.Watermark.Common;
using GalnoRas.Watermark.Search;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Contents.Spreadsheet
{
    #region Classes

    [ComVisible(false)]
    public class SpreadsheetAttachment : GalnoRas.Watermark.Common.Attachment, ITwoDObject
    {
        #region Fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Aspose.Cells.Drawing.OleObject oleObject;

        #endregion

        #region Construction

        internal SpreadsheetAttachment(Aspose.Cells.Drawing.OleObject oleObject)
        {
            this.oleObject = oleObject;
        }

        #endregion

        #region Properties

        public override byte[] Content { get { return GetOleObject().ObjectData; } }

        /// <summary>
        /// An image Aspose rejects as invalid data surfaces as ArgumentException; other
        /// CellsException codes are rethrown unchanged.
        /// </summary>
        public byte[] PreviewImageContent { get { return GetOleObject().ImageData; } set { try { GetOleObject().ImageData = value; } catch (Aspose.Cells.CellsException ex) { HandleCellsException(ex); } } }

        public bool IsLink { get { return GetOleObject().IsLink; } }

        public string SourceFullName { get { return GetOleObject().ObjectSourceFullName; } }

        public string AlternativeText { get { return GetOleObject().AlternativeText; } set { GetOleObject().AlternativeText = value; } }

        internal Aspose.Cells.Drawing.OleObject GetOleObject() { return oleObject; }

        #region ITwoDObject mandatory methods

        /// <summary>
        /// X and Y are stored as whole pixels, so a value set in points is rounded by RoundToInt
        /// and reading it back may differ slightly from what was set.
        /// </summary>
        public double X { get { return UnitConverter6.PixelsToPoints(GetOleObject().X, GalnoRas.Watermark.Common.Dimension.Width); } set { validateDim(value); GetOleObject().X = MathHelpers2.RoundToInt(UnitConverter6.PointsToPixels(value, GalnoRas.Watermark.Common.Dimension.Width)); } }

        public double Y { get { return UnitConverter6.PixelsToPoints(GetOleObject().Y, GalnoRas.Watermark.Common.Dimension.Height); } set { validateDim(value); GetOleObject().Y = MathHelpers2.RoundToInt(UnitConverter6.PointsToPixels(value, GalnoRas.Watermark.Common.Dimension.Height)); } }

        public double Width { get { return GetOleObject().WidthPt; } set { validateDim(value); GetOleObject().WidthPt = value; } }

        public double Height { get { return GetOleObject().HeightPt; } set { validateDim(value); GetOleObject().HeightPt = value; } }

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Never returns normally, because both branches throw, so code after a catch block that
        /// calls it only runs when no exception occurred.
        /// </summary>
        internal static void HandleCellsException(Aspose.Cells.CellsException exception)
        {
            switch (exception.Code)
            {
                case Aspose.Cells.ExceptionType.InvalidData:
                    throw new ArgumentException("Unknown image format.");
                default:
                    throw exception;
            }
        }

        /// <summary>
        /// Uses the same ArgumentException message as HandleCellsException when the preview image
        /// type is Unknown.
        /// </summary>
        internal void ValidateImageType()
        {
            if (GetOleObject().ImageType == Aspose.Cells.Drawing.ImageType.Unknown)
                throw new ArgumentException("Unknown image format.");
        }

        private void validateDim(double value) { ArgumentGuard2.RequireGreaterThanOrEqual("value", value, 0d); }

        #endregion
    }

    [ComVisible(false)]
    public class SpreadsheetAttachmentCollection : GalnoRas.Watermark.Common.RemoveOnlyListBase<SpreadsheetAttachment>
    {
        #region Fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Aspose.Cells.Drawing.OleObjectCollection oleObjectCollection;

        #endregion

        #region Construction

        internal SpreadsheetAttachmentCollection(Aspose.Cells.Drawing.OleObjectCollection oleObjectCollection)
        {
            this.oleObjectCollection = oleObjectCollection;

            for (int i = 0; i < oleObjectCollection.Count; i++)
            {
                var oleObject = oleObjectCollection[i];
                GetItems().Add(new SpreadsheetAttachment(oleObject));
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Validation runs before anything is added: first the evaluation check, then the source
        /// file must exist, then all four dimensions must be non-negative. The object is created at
        /// zero position and size with the preview bytes and path, then placed by
        /// insertNewAttachment through the same setters as the public properties.
        /// </summary>
        public void AddLink(string sourceFullName, byte[] previewImageContent, double x, double y, double width, double height)
        {
            EvaluationLimits.ValidatePartChange();
            ArgumentGuard2.RequireFileExists("sourceFullName", sourceFullName);
            validateDims(x, y, width, height);

            // Only used after a successful Add, since a failing Add ends in HandleCellsException,
            // which always throws.
            int newIndex = 0;

            try
            {
                newIndex = oleObjectCollection.Add(0, 0, 0, 0, previewImageContent, sourceFullName);
            }
            catch (Aspose.Cells.CellsException ex)
            {
                SpreadsheetAttachment.HandleCellsException(ex);
            }

            this.insertNewAttachment(newIndex, sourceFullName, x, y, width, height);
        }

        private static void validateDims(double x, double y, double width, double height) { ArgumentGuard2.RequireGreaterThanOrEqual("x", x, 0d); ArgumentGuard2.RequireGreaterThanOrEqual("y", y, 0d); ArgumentGuard2.RequireGreaterThanOrEqual("width", width, 0d); ArgumentGuard2.RequireGreaterThanOrEqual("height", height, 0d); }

        /// <summary>
        /// Finds the wrapped OLE object by reference and removes the first match; if none matches,
        /// the underlying collection is left untouched.
        /// </summary>
        internal override void OnItemRemoving(SpreadsheetAttachment item) { for (int i = 0; i < oleObjectCollection.Count; i++) { if (oleObjectCollection[i] == item.GetOleObject()) { oleObjectCollection.RemoveAt(i); return; } } }

        private SpreadsheetAttachment insertNewAttachment(int attachmentIndex, string sourceFullName, double x, double y, double width, double height)
        {
            // Wraps the object at the index returned by Add and sets its native source name. It
            // then applies the requested placement; for example, x = 72 points goes through
            // PointsToPixels and is rounded before storage.
            SpreadsheetAttachment newAttachment = new SpreadsheetAttachment(oleObjectCollection[attachmentIndex]);
            newAttachment.GetOleObject().SetNativeSourceFullName(sourceFullName);
            newAttachment.X = x;
            newAttachment.Y = y;
            newAttachment.Width = width;
            newAttachment.Height = height;

            // Added to the list last, so the list only gains the wrapper after every setter has
            // succeeded.
            GetItems().Add(newAttachment);

            return newAttachment;
        }

        #endregion
    }

#endregion
}
