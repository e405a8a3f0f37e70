/// <summary>
/// Represents the OCR textual answer element.
/// </summary>

using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;

namespace Aspose.OMR.Elements {
    /// <summary>
    /// The engine skips the processing pipeline for elements carrying this attribute, so this
    /// element's area is not passed through the pipeline before OCR.
    /// </summary>
    [CustomImageProcessing]
    public class TextOcrElement : BasicElement {
        /// <summary>
        /// Gets or sets the path to the tessdata. If not null, overwrites the default tessdata.
        /// </summary>
        private static String tessdataPath;

        /// <summary>
        /// Backed by a static field, so one value applies to every TextOcrElement and is read on
        /// each later ExtractData call.
        /// </summary>
        static public String Resource {
            get { return tessdataPath;  }
            set { tessdataPath = value; }
        }

        #region Abstract methods
        /// <summary>
        /// Crops the element's box from the page, encodes it as BMP in memory and drives the OCR
        /// engine entirely through reflection. It returns the recognized string, or an empty string
        /// when Recognize reports false. The configuration argument is not read.
        /// </summary>
        public override string ExtractData(OmrImage image, OmrConfig ignored) {
            Assembly libAssembly = null;
            using (Bitmap fullImage = image.AsBitmap()) {
                // Get box coordinates according to resolution
                Rectangle box = Utils.Transform(new RectangleF(Position, Size), image.Resolution);
                box = Utils.Transform(box, image);
                // Bitmap.Clone throws if the transformed box reaches outside the page bitmap.
                using (Bitmap clipped = fullImage.Clone(box, fullImage.PixelFormat)) {
                    using (MemoryStream ms = new MemoryStream()) {
                        clipped.Save(ms, ImageFormat.Bmp);
                        // Rewinds the stream so the OCR settings read the BMP from its header, not
                        // from the end position left by Save.
                        ms.Seek(0, SeekOrigin.Begin);

                        // Only assemblies already loaded in the current AppDomain are searched and
                        // nothing is loaded here, so the OCR library must be loaded beforehand or
                        // the exception below is thrown.
                        Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                        for (int i = 0; i < assemblies.Length; i++) {
                            if (assemblies[i].GetName().Name == "Aspose.Ocr.Cpp") {
                                libAssembly = assemblies[i];
                                break;
                            }
                        }

                        if (libAssembly == null) {
                            throw new InvalidOperationException("Aspose.OCR 'Aspose.Ocr.Cpp' library not found.");
                        }

                        // Passing true makes a missing type throw instead of returning null.
                        Type classType = libAssembly.GetType("Aspose.Ocr.OcrEngine", true);
                        ConstructorInfo ctor = classType.GetConstructor(Type.EmptyTypes);
                        if (ctor == null) {
                            throw new InvalidOperationException("Aspose.OCR.OcrEngine default constructor not found.");
                        }
                        Object objInstance = ctor.Invoke(new Object[] { });

                        Type typePreprocessingSettings = libAssembly.GetType("Aspose.Ocr.PreprocessingSettings", true);
                        Object enumDefaultValue = null;
                        enumDefaultValue = libAssembly.GetType("Aspose.Ocr.Language", true).GetField("English").GetValue(null);
                        Object enumLanguage = Enum.ToObject(libAssembly.GetType("Aspose.Ocr.Language", true), enumDefaultValue);
                        // The static CreateInstance is given the image stream and the English
                        // language value.
                        Object objPreprocessingSettings = typePreprocessingSettings.GetMethod("CreateInstance").Invoke(null, new Object[] { ms, enumLanguage });
                        classType.GetProperty("IsBaseline").SetValue(objInstance, objPreprocessingSettings, null);
                        // Only with a custom path: the engine's cache configuration is cleaned up
                        // first and then pointed at a context built from that path.
                        if (tessdataPath != null) {
                            Type typeApplicationContext = libAssembly.GetType("Aspose.Ocr.Common.ApplicationContext", true);
                            object applicationContext = typeApplicationContext.GetMethod("CreateInstance", new Type[] { typeof(string) }).Invoke(null, new object[] { tessdataPath });
                            Type typeCacheConfiguration = libAssembly.GetType("Aspose.Ocr.Common.CacheConfiguration", true);
                            object cacheConfiguration = classType.GetProperty("QuickRecognitionCacheConfiguration").GetValue(objInstance, null);
                            typeCacheConfiguration.GetMethod("CleanupCache").Invoke(cacheConfiguration, new object[] { });
                            typeCacheConfiguration.GetMethod("TrainingBasePath").Invoke(cacheConfiguration, new object[] { applicationContext });
                        }
                        // The boolean from Recognize chooses between RecognizedString and the
                        // empty string returned at the end.
                        bool isTextRecognized = (bool)classType.GetMethod("Recognize").Invoke(objInstance, new object[] { });
                        if (isTextRecognized) {
                            return classType.GetProperty("RecognizedString").GetValue(objInstance, null).ToString();
                        }
                    }
                }
            }

            return String.Empty;
        }
        #endregion
    }
}
