/*
 * Represents one image that one or more diagram foreign-data entries share, and keeps a cached
 * copy of its bytes beside the list of entries that point to it. Reads return the cache. Writes
 * push the new bytes into every listed entry and then replace the cache. Attaching an entry
 * overwrites its data with the current bytes, and entries can also be removed. Once no entries
 * remain, both reads and writes fail with a logged DetachedImageException.
 */
using System.Collections.Generic;
using System.Diagnostics;
using GalnoRas.Watermark.Contents.Image;
using GalnoRas.Watermark.Exceptions;

namespace GalnoRas.Watermark.Contents.Diagram
{
    /// <summary>
    /// Provides functionality for working with images embedded into diagrams.
    /// </summary>
    /// <inheritdoc />
    [System.Runtime.InteropServices.ComVisible(false)]
    public class DiagramWatermarkableImage : WatermarkableImage
    {
        /// <summary>
        /// Every entry that shows this image; all of them are kept holding the same bytes.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IList<Aspose.Diagram.ForeignData> foreighDatas = new List<Aspose.Diagram.ForeignData>();
        /// <summary>
        /// Cached image bytes that ReadBytes returns without touching the entries.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] fileContent;

        internal DiagramWatermarkableImage(Aspose.Diagram.ForeignData imageData, Content content) : base(content)
        {
            foreighDatas.Add(imageData);
            // The cache starts as the first entry's data, so a read before any write returns the
            // bytes as loaded.
            fileContent = imageData.Value;
        }

        internal override void WriteBytes(byte[] value)
        {
            // Fails before any entry is changed when the image is no longer attached to any entry.
            ValidateForeignDatas();
            UpdateForeignDatas(value);
            fileContent = value;
        }

        internal override byte[] ReadBytes()
        {
            ValidateForeignDatas();
            return fileContent;
        }

        private void UpdateForeignDatas(byte[] value)
        {
            foreach (Aspose.Diagram.ForeignData item in foreighDatas)
            {
                UpdateForeignData(item, value);
            }
        }

        private void ValidateForeignDatas()
        {
            // The list can only become empty through RemoveForeignData. The settings may be null,
            // in which case the error is thrown without being logged.
            if (foreighDatas.Count == 0)
            {
                var exception = new DetachedImageException();
                WatermarkerSettings watermarkerSettings = GetSettings();
                watermarkerSettings?.LogError(exception, "No shapes reference this image.");
                throw exception;
            }
        }

        internal void AttachForeignData(Aspose.Diagram.ForeignData foreignData)
        {
            // A duplicate attach is ignored. A new entry is overwritten with the cached bytes so
            // that it matches the others.
            if (!foreighDatas.Contains(foreignData))
            {
                foreighDatas.Add(foreignData);
                UpdateForeignData(foreignData, fileContent);
            }
        }

        /// <summary>Detaches the image from foreign data.</summary>
        /// <param name="foreignData">Foreign data.</param>
        internal void RemoveForeignData(Aspose.Diagram.ForeignData foreignData)
        {
            if (foreighDatas.Contains(foreignData))
            {
                foreighDatas.Remove(foreignData);
            }
        }

        /// <summary>
        /// Updates foreign data.
        /// </summary>
        /// <param name="foreignData">Foreign data.</param>
        /// <param name="value">New content.</param>
        private static void UpdateForeignData(
            Aspose.Diagram.ForeignData foreignData,
            byte[] value)
        {
            // Every written entry is marked as an uncompressed bitmap, whatever type and
            // compression it had before.
            foreignData.ForeignType = Aspose.Diagram.ForeignType.Bitmap;
            foreignData.CompressionType = Aspose.Diagram.CompressionType.None;
            foreignData.Value = value;
        }
    }
}
