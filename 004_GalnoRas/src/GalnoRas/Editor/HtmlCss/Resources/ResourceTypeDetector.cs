namespace GalnoRas.Editor.HtmlCss.Resources
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;

    using GalnoRas.Editor.HtmlCss.Core.Exceptions;
    using GalnoRas.Editor.HtmlCss.Resources.Images;
    using GalnoRas.Editor.HtmlCss.Resources.Textual;
    using GalnoRas.Editor.HtmlCss.Resources.Fonts;
    using GalnoRas.Editor.HtmlCss.Resources.Audio;

    /// <summary>
    /// Class allowing to automatically detect type of resource from existing HTML resource stream and names by its content / meta-info
    /// </summary>
    [ComVisible(false)]
    public static partial class ResourceTypeDetector
    {
        /// <summary>
        /// Detects type of resource assuming that the stream contains HTML resource
        /// </summary>
        /// <param name="filename">Filename with extension</param>
        /// <returns>Type of HTML resource detected by filename</returns>
        /// <exception cref="ArgumentNullException">Input filename is null</exception>
        /// <exception cref="ArgumentException">Input filename is an empty string or contains only whitespace characters</exception>
        public static IResourceType DetectTypeFromFilename(String filename)
        {
            // Images
            ImageType imgType = ImageType.ParseFromFilenameWithExtension(filename);
            // Checks run in the order image, font, text, audio, and the first defined type wins. A
            // filename whose extension two parsers accept is therefore classed by the earlier one.
            if (imgType != ImageType.Undefined) return imgType;

            // Fonts
            FontType fontType = FontType.ParseFromFilenameWithExtension(filename);
            if (fontType != FontType.Undefined) return fontType;

            // Textual types
            TextType textType = TextType.ParseFromFilenameWithExtension(filename);
            if (textType != TextType.Undefined) return textType;

            // Audio
            AudioType audioType = AudioType.ParseFromFilenameWithExtension(filename);
            if (audioType != AudioType.Undefined) return audioType;

            // Null means no parser recognised the extension.
            return null;
        }

        /// <summary>
        /// Tries to detect resource without any information about its type except filename
        /// </summary>
        /// <param name="inputResourceStream">Stream containing input resource</param>
        /// <param name="name">Filename of resource</param>
        /// <param name="assumptiveFormat">Assumptive format (not null, if the type of stream can be obtained by user)</param>
        /// <returns>If the object detected and stream is there - object implementing IInputHtmlResource interface; otherwise - NULL.</returns>
        public static IHtmlResource TryDetectResource(System.IO.Stream inputResourceStream, String name, IResourceType assumptiveFormat)
        {
            StreamValidator.Validate(inputResourceStream, true);

            // Null gets its own ArgumentNullException before the empty-or-whitespace check.
            if (name == null) throw new ArgumentNullException("name");
            if (name.IsNullEmptyOrWhitespaces())
                throw new ArgumentException(String.Format("{0} cannot be NULL, empty or whitespaces", "Name of HTML resource"), "name");

            // Detecting type
            var leftToDetect = assumptiveFormat ?? DetectTypeFromFilename(name);

            // This is the default order in which loaders are tried. A known type, from
            // assumptiveFormat or else from the filename, moves its kind to the front while the
            // others keep their relative order. For example, a font gives Font, Image, Text,
            // Audio.
            var resourcesToDetect = new List<ResourceKind>(4)
                                                { ResourceKind.ImageResource, ResourceKind.FontResource, ResourceKind.TextResource, ResourceKind.AudioResource };

            // Checking image
            ImageType imageType = ImageType.Undefined;

            // Checking font
            FontType fontType = FontType.Undefined;

            // Checking text
            TextType textType = TextType.Undefined;

            // Checking sound
            AudioType soundType = AudioType.Undefined;

            // Awesome sorting of resource handlers
            if (leftToDetect != null)
            {
                // Only the kind moved to the front gets the type hint. The other loaders are still
                // tried, but with Undefined.
                if (leftToDetect is ImageType)
                {
                    var imageIndex = resourcesToDetect.IndexOf(ResourceKind.ImageResource);
                    var res = resourcesToDetect[imageIndex];
                    resourcesToDetect.RemoveAt(imageIndex);
                    resourcesToDetect.Insert(0, res);

                    imageType = (ImageType)leftToDetect;
                }
                else if (leftToDetect is FontType)
                {
                    var fontIndex = resourcesToDetect.IndexOf(ResourceKind.FontResource);
                    var res = resourcesToDetect[fontIndex];
                    resourcesToDetect.RemoveAt(fontIndex);
                    resourcesToDetect.Insert(0, res);

                    fontType = (FontType)leftToDetect;
                }
                else if (leftToDetect is TextType)
                {
                    var textIndex = resourcesToDetect.IndexOf(ResourceKind.TextResource);
                    var res = resourcesToDetect[textIndex];
                    resourcesToDetect.RemoveAt(textIndex);
                    resourcesToDetect.Insert(0, res);

                    textType = (TextType)leftToDetect;
                }
                else if (leftToDetect is AudioType)
                {
                    var soundIndex = resourcesToDetect.IndexOf(ResourceKind.AudioResource);
                    var res = resourcesToDetect[soundIndex];
                    resourcesToDetect.RemoveAt(soundIndex);
                    resourcesToDetect.Insert(0, res);

                    soundType = (AudioType)leftToDetect;
                }
                else
                {
                    // A non-null type that is none of the four kinds is rejected. The exception
                    // blames assumptiveFormat when the caller supplied it, and name when it came
                    // from the filename.
                    if (assumptiveFormat != null)
                        throw new ArgumentOutOfRangeException("assumptiveFormat", assumptiveFormat, String.Format("Value of assumptiveFormat parameter is not null and is unknown: '{0}'", assumptiveFormat.GetType().FullName));
                    else
                        throw new ArgumentException(String.Format("Value of assumptiveFormat parameter is null, " +
                            "and format '{0}', obtained from specified 'name' parameter '{1}', is unknown", leftToDetect.GetType().FullName, name), "name");
                }
            }

            // The same stream is handed to each loader in turn, and the first non-null result is
            // returned.
            foreach (var resType in resourcesToDetect)
            {
                if (resType == ResourceKind.ImageResource)
                {
                    var imgResult = ImageResourceLoader.TryInstantiateFromStream(inputResourceStream, name, imageType, false);
                    if (imgResult == null) continue;

                    return imgResult;
                }

                if (resType == ResourceKind.FontResource)
                {
                    var fontResult = FontResourceLoader.TryInstantiateFromStream(inputResourceStream, name, fontType);
                    if (fontResult == null) continue;

                    return fontResult;
                }

                if (resType == ResourceKind.TextResource)
                {
                    // Detecting text
                    var textResult = TextFormatDetector2.TryInstantiateFromStream(inputResourceStream, name, Encoding.UTF8, textType);
                    if (textResult == null) continue;

                    return textResult;
                }

                if (resType == ResourceKind.AudioResource)
                {
                    // Any exception from the MP3 constructor is swallowed and means the content is
                    // not audio. Since audio may not be last in the order, the loop then goes on
                    // to the next kind.
                    try
                    {
                        // Detecting audio
                        return new Mp3Audio(name, inputResourceStream);
                    }
                    catch (Exception) { }
                }
            }

            // Null when no loader accepted the content.
            return null;
        }
    }
}
