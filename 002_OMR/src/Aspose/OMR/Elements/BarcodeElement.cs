/*
 * Reads a barcode from the element's rectangle on a form image and returns its text. The element's
 * position and size, together with the image resolution, become an integer rectangle that
 * OmrEngine.CropEmptyArea adjusts. That part of the page is cloned, saved as an in-memory BMP and
 * passed to a barcode reader type found by reflection among the assemblies already loaded into the
 * current AppDomain. If the reader reports no decoder types set, it is switched to its ALL value
 * before reading. An unread barcode gives an empty string, and a missing library or stream
 * constructor throws InvalidOperationException; the config argument is never used.
 */
#region Namespaces

using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;

#endregion

namespace Aspose.OMR.Elements
{
    /// <summary>
    /// Represents an element for extracting barcode contents.
    /// </summary>
    [CustomImageProcessing]
    public class BarcodeElement : BasicElement
    {
        #region Public Members

        /// <summary>
        /// Initializes a new instance of the BarcodeElement class with the specified 
        /// name, position and size.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="position"></param>
        /// <param name="size"></param>
        public BarcodeElement(string name, PointF position, SizeF size) :
            base(name, position, size)
        {
        }

        #endregion

        #region IOmrElement Members

        /// <summary>
        /// Extracts data from the specified image using this element
        /// and configuration settings.
        /// </summary>
        /// <param name="image">The image to process.</param>
        /// <param name="ignored"></param>
        /// <returns></returns>
        public override string ExtractData(OmrImage image, OmrConfig ignored)
        {
            // Declared outside the first using block so the cropped bitmap outlives the source
            // bitmap, which is disposed as soon as the clone exists.
            Rectangle rect;
            Bitmap barcodeArea;

            using (var src = image.AsBitmap())
            {
                // Clone needs an integer Rectangle, so the float area and the image resolution go
                // through OmrEngine.ToRoundedRectangle first.
                Rectangle screenArea = OmrEngine.ToRoundedRectangle(
                    new RectangleF(Position, Size),
                    image.Resolution);

                rect = screenArea;
                // rect is replaced by the adjusted rectangle, and that adjusted value is what gets
                // cloned; screenArea is not read again.
                rect = OmrEngine.CropEmptyArea(rect, image);

                barcodeArea = src.Clone(rect, src.PixelFormat);
            }

            // Disposes the crop on every exit path, including the early return of the barcode text
            // and any exception from the reader.
            using (barcodeArea)
            {
                // Saving image as BMP.
                using(var stream = new MemoryStream())
                {
                    barcodeArea.Save(stream, ImageFormat.Bmp);
                    // Save leaves the stream position at its end, so it is rewound; otherwise the
                    // reader would start reading after the last byte.
                    stream.Seek(0, SeekOrigin.Begin);

                    // Load barcode search/recognition engine from .NET Reader Library

                    const string NET_READER_NAME = "xbarcodeocrdotnetassemblereader";

                    // Only assemblies already in the AppDomain are searched and none is loaded
                    // here, so the reader library must be loaded beforehand; the first assembly
                    // whose simple name matches wins.
                    Assembly net_reader = null;
                    var assemblies = AppDomain.CurrentDomain.GetAssemblies();
                    foreach (var a in assemblies)
                    {
                        if (a.GetName().Name == NET_READER_NAME)
                        {
                            net_reader = a;
                            break;
                        }
                    }

                    if (net_reader == null)
                    {
                        throw new InvalidOperationException("Unable to find the NET Reader Library.");
                    }

                    // The true argument makes a missing type throw instead of returning null.
                    var barcodeReaderType = net_reader.GetType("barcodereader", true);

                    // Only a constructor taking a single Stream is accepted; the reader is built
                    // over the BMP stream.
                    var ctor = barcodeReaderType.GetConstructor(new[] { typeof(Stream) });
                    if (ctor == null)
                    {
                        throw new InvalidOperationException("Unable to construct barcode reader class.");
                    }

                    var barcodeReader = ctor.Invoke(new object[] { stream });

                    var decoderTypeSet = (bool)barcodeReaderType.GetProperty("decodertypeset").GetValue(barcodeReader, null);
                    if (!decoderTypeSet)
                    {
                        // Search for all known barcode types.
                        var decoderType = net_reader.GetType("decodertype", true);
                        // ALL is read as a static field and converted with Enum.ToObject, so the
                        // value passed to setdecodertype has the decodertype enum type.
                        var allValue = decoderType.GetField("ALL").GetValue(null);
                        var allEnum = Enum.ToObject(decoderType, allValue);
                        var setDecoderType = barcodeReaderType.GetMethod("setdecodertype");
                        setDecoderType.Invoke(barcodeReader, new[] { allEnum });
                    }

                    // Read the barcode
                    try
                    {
                        // Only a true result from read leads to getbarcodestr; false falls through
                        // to the empty-string default.
                        var read = (bool)barcodeReaderType.GetMethod("read").Invoke(barcodeReader, new object[0]);
                        if (read)
                        {
                            // Type.EmptyTypes selects the parameterless getbarcodestr overload.
                            return (string)barcodeReaderType.GetMethod("getbarcodestr", Type.EmptyTypes).Invoke(barcodeReader, new object[0]);
                        }
                    }
                    finally
                    {
                        // Runs after the return value is taken or when read throws, so the reader
                        // is closed before the stream and bitmap are disposed.
                        barcodeReaderType.GetMethod("close").Invoke(barcodeReader, new object[0]);
                    }
                }
            }

            // Default, if barcode was not recognized.
            return string.Empty;
        }

        #endregion
    }
}
