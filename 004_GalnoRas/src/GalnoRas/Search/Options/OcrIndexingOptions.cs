/*
 * Holds three flags that choose which kinds of images get OCR, plus an optional connector object.
 * The flags round-trip through a stream in a fixed order, but the connector never does: the stream
 * constructor leaves it null, and Serialize refuses to run while one is set. Clone and CopyFrom
 * pass the connector on as the same reference.
 */
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Options
{
    [ComVisible(false)]
    public class OcrIndexingOptions
    {
        private bool enabledForSeparateImages;
        private bool enabledForContainerItemImages;
        private bool enabledForEmbeddedImages;
        private IOcrConnector ocrConnector;
        internal OcrIndexingOptions()
        {
            EnabledForSeparateImages = false;
            EnabledForContainerItemImages = false;
            EnabledForEmbeddedImages = false;
            OcrConnector = null;
        }
        /// <summary>
        /// Reads the three flags in the order Serialize writes them. A connector can't come from a
        /// stream, so it starts as null and has to be set again afterwards if one is wanted.
        /// </summary>
        internal OcrIndexingOptions(Stream stream)
        {
            EnabledForSeparateImages = BinarySerializer.ReadBool(stream);
            EnabledForContainerItemImages = BinarySerializer.ReadBool(stream);
            EnabledForEmbeddedImages = BinarySerializer.ReadBool(stream);
            OcrConnector = null;
        }
        /// <summary>
        /// Copies from this instance onto the argument, including the connector reference, so both
        /// then point at the same connector object.
        /// </summary>
        internal void CopyFrom(OcrIndexingOptions target)
        {
            target.EnabledForSeparateImages = EnabledForSeparateImages;
            target.EnabledForContainerItemImages = EnabledForContainerItemImages;
            target.EnabledForEmbeddedImages = EnabledForEmbeddedImages;
            target.OcrConnector = OcrConnector;
        }
        /// <summary>
        /// The copy's flags are independent of this instance, but its connector is the same object
        /// as this one's.
        /// </summary>
        internal OcrIndexingOptions Clone()
        {
            OcrIndexingOptions ocrIndexingOptions = new OcrIndexingOptions();
            ocrIndexingOptions.EnabledForSeparateImages = EnabledForSeparateImages;
            ocrIndexingOptions.EnabledForContainerItemImages = EnabledForContainerItemImages;
            ocrIndexingOptions.EnabledForEmbeddedImages = EnabledForEmbeddedImages;
            ocrIndexingOptions.OcrConnector = OcrConnector;
            return ocrIndexingOptions;
        }
        public bool EnabledForSeparateImages
        {
            get
            {
                return enabledForSeparateImages;
            }
            set
            {
                enabledForSeparateImages = value;
            }
        }
        public bool EnabledForContainerItemImages
        {
            get
            {
                return enabledForContainerItemImages;
            }
            set
            {
                enabledForContainerItemImages = value;
            }
        }
        public bool EnabledForEmbeddedImages
        {
            get
            {
                return enabledForEmbeddedImages;
            }
            set
            {
                enabledForEmbeddedImages = value;
            }
        }
        public IOcrConnector OcrConnector
        {
            get
            {
                return ocrConnector;
            }
            set
            {
                ocrConnector = value;
            }
        }
        internal void Serialize(Stream stream)
        {
            // The check runs before any write, so a set connector leaves this part of the stream
            // untouched. IndexingOptions.Serialize calls this method after it has already written
            // its own fields and the separate-process and metadata options, so there the throw
            // comes partway through the stream.
            if (OcrConnector != null)
            {
                throw new System.ArgumentException("Serialization of the OcrConnector property is not supported.");
            }
            BinarySerializer.Write(EnabledForSeparateImages, stream);
            BinarySerializer.Write(EnabledForContainerItemImages, stream);
            BinarySerializer.Write(EnabledForEmbeddedImages, stream);
        }
    }
}
