/*
 * Keeps static tables that link image formats and lower-case file extensions to image handler
 * objects, and answers lookups against them by format, by handler type, or by a file name together
 * with an image. RegisterHandler fills one per-format map. RegisterExtensions fills the
 * per-extension handler lists and a separate per-format default map, which FindFormat and
 * CreateFirstHandler read. Lookups find nothing until the matching register method has run. Each
 * per-format map keeps the first handler stored for a key, while the extension lists keep every
 * handler in registration order. Handler lookups return what the stored handler's IGiFd call
 * gives. The file also holds a buffer factory that chooses a class from a decoder's HFiFd value, a
 * channel factory that chooses by channel count, and two tables that map KnownColor2 values to
 * names and packed integers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace com.aspose.drawing.@internal.imagecodecs.codecs.codecs
{
    internal sealed partial class CodecRegistry
    {
        /// <summary>
        /// Creates three empty maps: handler lists per extension, default handlers per format
        /// (filled by RegisterExtensions) and handlers per format (filled by RegisterHandler). Each
        /// lookup below reads only one or two of these maps, so a handler registered through only
        /// one path is invisible to the lookups that read the other maps.
        /// </summary>
        static CodecRegistry()
        {
            handlersByExtension = new Dictionary<string, List<IImageData>>();
            defaultHandlers = new Dictionary<ImageFormat2, IImageData>();
            handlersByFormat = new Dictionary<ImageFormat2, IImageData>();
        }
        public static bool RegisterHandler(ImageFormat2 format, IImageData handler)
        {
            // A null handler is rejected before the map is touched, so the map never holds null
            // and CreateHandler can call IGiFd on any entry it finds.
            if (handler == null)
            {
                throw new ArgumentNullException(ResourceCache.Lookup(596825147));
            }
            // The first handler stored for a format wins. A second call for the same format leaves
            // the stored handler in place and returns false, so the caller can tell whether its
            // handler was kept.
            bool added = !handlersByFormat.ContainsKey(format);
            if (added)
            {
                handlersByFormat[format] = handler;
            }
            return added;
        }
        public static IImageData CreateHandler(ImageFormat2 format)
        {
            IImageData handler = null;
            // Reads only the RegisterHandler map, not the defaults recorded by RegisterExtensions.
            // An unregistered format gives null rather than an exception, and a found entry is
            // returned through its IGiFd call.
            if (handlersByFormat.TryGetValue(format, out handler))
            {
                return handler.IGiFd();
            }
            return null;
        }
        public static ImageFormat2 FindFormat(IImageData handler)
        {
            // A null handler maps to Unknown instead of throwing, the same result as a handler
            // that matches nothing.
            if (handler == null)
            {
                return ImageFormat2.Unknown;
            }
            fM.lkd();
            // Matching uses exact runtime type equality against the defaults recorded by
            // RegisterExtensions. A handler of a derived type, or one registered only through
            // RegisterHandler, gives Unknown. If one handler type is the default for several
            // formats, the format returned depends on the dictionary's enumeration order.
            Type handlerType = handler.GetType();
            foreach (KeyValuePair<ImageFormat2, IImageData> entry in defaultHandlers)
            {
                if (handlerType == entry.Value.GetType())
                {
                    return entry.Key;
                }
            }
            return ImageFormat2.Unknown;
        }
        public static void CheckExtension(string fileName, IImageData handler)
        {
            // The check applies only to handlers whose full type name starts with the looked-up
            // prefix. Any other handler passes, whatever the file name is.
            if (!handler.GetType().FullName.StartsWith(ResourceCache.Lookup(596825134)))
            {
                return;
            }
            // Example: "photo.PNG" gives ".PNG" and then ".png". A name with no extension gives an
            // empty string, and the length test below skips the check.
            string extension = Path.GetExtension(fileName).Trim().ToLower();
            if (extension.Length < 2)
            {
                return;
            }
            // The leading dot is dropped before the lookup, so an extension is found here only if
            // it was registered without a dot.
            extension = extension.Substring(1);
            fM.lkd();
            // An extension that nobody registered is allowed through. Only a known extension whose
            // handlers all differ in type from the given handler is an error.
            if (!handlersByExtension.ContainsKey(extension))
            {
                return;
            }
            foreach (IImageData candidate in handlersByExtension[extension])
            {
                // Exact type equality is required, so a subclass of a registered handler type does
                // not satisfy the check.
                if (candidate.GetType() == handler.GetType())
                {
                    return;
                }
            }
            // Reaching here means the extension is registered, but only for other handler types.
            // The message is built from two looked-up fragments around the bare extension.
            throw new ArgumentException(ResourceCache.Lookup(596825101) + extension + ResourceCache.Lookup(596825171));
        }
        public static IImageData FindHandler(string fileName, ImageBase image)
        {
            ImageEffectBase effect = image as ImageEffectBase;
            // hasHandlers is true only when the image is an ImageEffectBase whose HasHandlers
            // returns true. Any other image counts as having no handlers, so the same-name checks
            // below return null for it.
            bool hasHandlers = effect != null && effect.HasHandlers();
            
            // Each diagnostic string in this method is formatted and passed to
            // ExceptionHelper.Noop. The method never uses the result of those calls, and the
            // handler it picks does not depend on them.
            ExceptionHelper.Noop(string.Format(ResourceCache.Lookup(596825179), effect));
            Type imageType = image.GetType ();
            string baseNamespace = typeof(ImageBase)?.Namespace;
            string imageNamespace = imageType?.Namespace ?? string.Empty;
            
            ExceptionHelper.Noop(string.Format(ResourceCache.Lookup(596826026), imageType));
            ExceptionHelper.Noop(string.Format(ResourceCache.Lookup(596826111), baseNamespace));
            ExceptionHelper.Noop(string.Format(ResourceCache.Lookup(596826059), imageNamespace));
            
            // isExternal is true when the image's type namespace does not start with the namespace
            // of ImageBase. Such external types skip both name checks below and receive the first
            // registered candidate for the extension.
            bool isExternal = baseNamespace == null || imageNamespace == null || !imageNamespace.StartsWith(baseNamespace);
            // A null file name is treated as empty, which yields an empty extension and a null
            // result at the next check.
            string extension = Path.GetExtension(fileName ?? string.Empty).Trim().ToLower();
            
            ExceptionHelper.Noop(string.Format(ResourceCache.Lookup(596825861), extension));
            
            // Example: "scan.png" gives ".png" (length 4), which passes. An empty extension
            // returns null before the registry is read.
            if (extension.Length < 2)
            {
                ExceptionHelper.Noop(ResourceCache.Lookup(596825964));
                return null;
            }
            // Removing the dot makes the value match extension keys registered without one, for
            // example ".png" becomes "png".
            extension = extension.Substring(1);
            ExceptionHelper.Noop(string.Format(ResourceCache.Lookup(596825928), extension));
            
            if (extension.Length == 0)
            {
                ExceptionHelper.Noop(ResourceCache.Lookup(596825756));
                return null;
            }
            
            if (!isExternal)
            {
                string typeName = imageType?.Name?.ToLower();
                ExceptionHelper.Noop(string.Format(ResourceCache.Lookup(596825848), typeName));
                
                // Example: with extension "png", a type named PngImage, lower-cased to "pngimage",
                // starts with it, and a name such as "xpngimage" matches because IndexOf returns
                // 1. When the type name points at the extension and the image has no handlers,
                // null is returned before the registry is read. If the image has handlers, the
                // lookup continues.
                if (typeName != null && (typeName.StartsWith(extension) || typeName.IndexOf(extension) == 1))
                {
                    if (!hasHandlers)
                    {
                        ExceptionHelper.Noop(ResourceCache.Lookup(596825804));
                        return null;
                    }
                }
            }
            ExceptionHelper.Noop(ResourceCache.Lookup(596825640));
            // The registry is read only after the internal-type name test, so that early return
            // never touches the extension map.
            fM.lkd();
            ExceptionHelper.Noop(string.Format(ResourceCache.Lookup(596825705), handlersByExtension.Count));
            // An unregistered extension gives null rather than an exception, so callers must
            // handle a missing handler.
            if (!handlersByExtension.ContainsKey(extension))
            {
                ExceptionHelper.Noop(ResourceCache.Lookup(596826533));
                return null;
            }
            List<IImageData> candidates = handlersByExtension[extension];
            ExceptionHelper.Noop(string.Format(ResourceCache.Lookup(596826497), candidates.Count));
            
            // Guards the candidates[0] access below against a list that holds no handlers.
            if (candidates.Count == 0)
            {
                ExceptionHelper.Noop(ResourceCache.Lookup(596826577));
                return null;
            }
            if (!isExternal)
            {
                // For internal image types, a candidate whose shortened type name equals the
                // image's shortened type name (see NamesMatch) makes the method return null unless
                // the image has handlers. Candidates with other names do not affect the outcome.
                foreach (IImageData candidate in candidates)
                {
                    if (NamesMatch(candidate, imageType) && !hasHandlers)
                    {
                        ExceptionHelper.Noop(ResourceCache.Lookup(596826429));
                        return null;
                    }
                }
            }
            // The first handler registered for this extension is used, so the order of
            // RegisterExtensions calls decides which handler an extension shared by several
            // handlers resolves to.
            return candidates[0].IGiFd();
        }
        internal static void RegisterExtensions(string extensions, IImageData handler, ImageFormat2 format)
        {
            // Input is normalised before validation, so a string of spaces counts as empty and
            // "PNG;JPG" is stored under the keys "png" and "jpg".
            extensions = extensions.Trim().ToLower();
            if (string.IsNullOrEmpty(extensions))
            {
                throw new ArgumentException(ResourceCache.Lookup(596826393), ResourceCache.Lookup(596826474));
            }
            if (handler == null)
            {
                throw new ArgumentNullException(ResourceCache.Lookup(596826449));
            }
            // Only the first handler registered for a format becomes its default. Later calls for
            // the same format still add their extensions but do not replace it. FindFormat and
            // CreateFirstHandler read this map.
            if (!defaultHandlers.ContainsKey(format))
            {
                defaultHandlers[format] = handler;
            }
            // Example: " Jpg, JPEG ;jpe" becomes "jpg, jpeg ;jpe" and splits into "jpg", " jpeg "
            // and "jpe", each of which is trimmed. Registering the same handler twice for one
            // extension adds it to that list twice.
            foreach (string part in extensions.Split(new char[] { ',', ';' }))
            {
                string extension = part.Trim();
                if (handlersByExtension.ContainsKey(extension))
                {
                    // Appending keeps earlier handlers at the front of the list, and FindHandler
                    // returns the front entry.
                    handlersByExtension[extension].Add(handler);
                }
                else
                {
                    // A new extension starts with a list that holds only this handler. Later
                    // handlers that share the extension are appended after it.
                    List<IImageData> list = new List<IImageData>(1);
                    list.Add(handler);
                    handlersByExtension[extension] = list;
                }
            }
        }
        internal static IImageData CreateDefaultHandler()
        {
            // The preference order is Png, then Bmp, then Jpeg. The first of these formats that
            // has a default handler from RegisterExtensions is used.
            return CreateFirstHandler(new ImageFormat2[3]
            {
            ImageFormat2.Png,
            ImageFormat2.Bmp,
            ImageFormat2.Jpeg
            });
        }
        internal static IImageData CreateFirstHandler(ImageFormat2[] formats)
        {
            // Formats are tried in array order, and the first one with a default handler wins. If
            // none has a default, which includes an empty array, the method throws
            // ArgumentException.
            fM.lkd();
            foreach (ImageFormat2 format in formats)
            {
                IImageData handler;
                if (defaultHandlers.TryGetValue(format, out handler))
                {
                    return handler.IGiFd();
                }
            }
            throw new ArgumentException(ResourceCache.Lookup(596826436), ResourceCache.Lookup(596826299));
        }
        private static bool NamesMatch(IImageData handler, Type imageType)
        {
            // A fixed number of trailing characters is removed from each name before comparing.
            // Example: a type named PngImage (8 characters) loses 5 and becomes "Png", and a
            // handler type named PngDecoder (10 characters) loses 7 and becomes "Png", so the two
            // match.
            string imageName = imageType.Name;
            // Names of 5 characters or fewer are compared whole, as are handler names of 7
            // characters or fewer.
            if (imageName.Length > 5)
            {
                imageName = imageName.Substring(0, imageName.Length - 5);
            }
            string handlerName = handler.GetType().Name;
            if (handlerName.Length > 7)
            {
                handlerName = handlerName.Substring(0, handlerName.Length - 7);
            }
            ExceptionHelper.Noop(string.Format(ResourceCache.Lookup(596826286), imageName, handlerName));
            // The comparison is ordinal and case-sensitive, so names that differ only in case do
            // not match.
            return imageName.Equals(handlerName);
        }
    }
    [MarkerAttribute2]
    internal static class BufferFactory2
    {
        /// <summary>
        /// Chooses a buffer class by the decoder's HFiFd value. Example: 32 gives a
        /// DisposableAdapter, and 33 or more gives a LargeImageBuffer. The decoder must be an
        /// ImageBase, or the cast throws InvalidCastException.
        /// </summary>
        [MarkerAttribute2]
        public static IAdapter Create(ImageDecoder decoder, int width, int height)
        {
            IAdapter result;
            if (((ImageBase)decoder).HFiFd() > 32)
            {
                result = new LargeImageBuffer(decoder, width, height);
            }
            else
            {
                result = new DisposableAdapter(decoder, width, height);
            }
            return result;
        }
    }
    internal sealed class ChannelFactory
    {
         /// <summary>
         /// A count of 3 gives an RgbChannel and a count of 4 gives an RgbaChannel, which is
         /// returned through the RgbChannel type. Any other count, such as 1 or 2, throws
         /// NotSupportedException. The count and all three options are passed to the constructor
         /// unchanged.
         /// </summary>
         public static RgbChannel Create(byte channelCount, byte option1, byte option2, byte option3)
        {
            switch (channelCount) 
            {
                case 3: return new RgbChannel(channelCount, option1, option2, option3);
                case 4: return new RgbaChannel(channelCount, option1, option2, option3);
                default: throw new NotSupportedException(ResourceCache.Lookup(596707537));
            }
        }
    }
    /// <summary>
    /// Maps KnownColor2 values to a display name and a packed integer color, using two tables
    /// filled once when the type is first used.
    /// </summary>
    internal static class NamedColors
    {
        /// <summary>
        /// Holds the name for each color, filled by InitNames. A color with no entry makes GetName
        /// return null.
        /// </summary>
        private static readonly Dictionary<KnownColor2, string> colorNames;
        /// <summary>
        /// Holds the packed integer for each color, filled by InitArgb. No entry in the table is 0,
        /// so a 0 from GetArgb means the color has no entry.
        /// </summary>
        private static readonly Dictionary<KnownColor2, int> colorArgb;
        static NamedColors()
        {
            colorNames = new Dictionary<KnownColor2, string>();
            colorArgb = new Dictionary<KnownColor2, int>();
            // The static constructor fills both tables, and no method in this class writes to them
            // afterwards, so GetArgb and GetName only read them.
            InitArgb();
            InitNames();
        }
        public static int GetArgb(KnownColor2 color)
        {
            int argb;
            if (colorArgb.TryGetValue(color, out argb))
            {
                return argb;
            }
            // A missing color gives 0 rather than an exception.
            return 0;
        }
        public static string GetName(KnownColor2 color)
        {
            string name;
            if (colorNames.TryGetValue(color, out name))
            {
                return name;
            }
            // A missing color gives null rather than an exception, so callers must check the
            // result.
            return null;
        }
        private static void InitNames()
        {
            // Each name is fetched from ResourceCache during static construction, so the first use
            // of this class resolves every name string at once.
            colorNames[KnownColor2.Transparent] = ResourceCache.Lookup(596787302);
            colorNames[KnownColor2.AliceBlue] = ResourceCache.Lookup(596787284);
            colorNames[KnownColor2.AntiqueWhite] = ResourceCache.Lookup(596787268);
            colorNames[KnownColor2.Aqua] = ResourceCache.Lookup(596788147);
            colorNames[KnownColor2.Aquamarine] = ResourceCache.Lookup(596788134);
            colorNames[KnownColor2.Azure] = ResourceCache.Lookup(596788119);
            colorNames[KnownColor2.Beige] = ResourceCache.Lookup(596788123);
            colorNames[KnownColor2.Bisque] = ResourceCache.Lookup(596788111);
            colorNames[KnownColor2.Black] = ResourceCache.Lookup(596704054);
            colorNames[KnownColor2.BlanchedAlmond] = ResourceCache.Lookup(596788208);
            colorNames[KnownColor2.Blue] = ResourceCache.Lookup(596788205);
            colorNames[KnownColor2.BlueViolet] = ResourceCache.Lookup(596788176);
            colorNames[KnownColor2.Brown] = ResourceCache.Lookup(596788161);
            colorNames[KnownColor2.BurlyWood] = ResourceCache.Lookup(596788021);
            colorNames[KnownColor2.CadetBlue] = ResourceCache.Lookup(596788005);
            colorNames[KnownColor2.Chartreuse] = ResourceCache.Lookup(596787989);
            colorNames[KnownColor2.Chocolate] = ResourceCache.Lookup(596787970);
            colorNames[KnownColor2.Coral] = ResourceCache.Lookup(596788082);
            colorNames[KnownColor2.CornflowerBlue] = ResourceCache.Lookup(596788070);
            colorNames[KnownColor2.Cornsilk] = ResourceCache.Lookup(596788051);
            colorNames[KnownColor2.Crimson] = ResourceCache.Lookup(596788034);
            colorNames[KnownColor2.Cyan] = ResourceCache.Lookup(596787892);
            colorNames[KnownColor2.DarkBlue] = ResourceCache.Lookup(596787899);
            colorNames[KnownColor2.DarkCyan] = ResourceCache.Lookup(596787882);
            colorNames[KnownColor2.DarkGoldenrod] = ResourceCache.Lookup(596787869);
            colorNames[KnownColor2.DarkGray] = ResourceCache.Lookup(596787849);
            colorNames[KnownColor2.DarkGreen] = ResourceCache.Lookup(596787960);
            colorNames[KnownColor2.DarkKhaki] = ResourceCache.Lookup(596787944);
            colorNames[KnownColor2.DarkMagenta] = ResourceCache.Lookup(596787928);
            colorNames[KnownColor2.DarkOliveGreen] = ResourceCache.Lookup(596787766);
            colorNames[KnownColor2.DarkOrange] = ResourceCache.Lookup(596787747);
            colorNames[KnownColor2.DarkOrchid] = ResourceCache.Lookup(596787728);
            colorNames[KnownColor2.DarkRed] = ResourceCache.Lookup(596787713);
            colorNames[KnownColor2.DarkSalmon] = ResourceCache.Lookup(596787827);
            colorNames[KnownColor2.DarkSeaGreen] = ResourceCache.Lookup(596787808);
            colorNames[KnownColor2.DarkSlateBlue] = ResourceCache.Lookup(596787807);
            colorNames[KnownColor2.DarkSlateGray] = ResourceCache.Lookup(596787787);
            colorNames[KnownColor2.DarkTurquoise] = ResourceCache.Lookup(596788647);
            colorNames[KnownColor2.DarkViolet] = ResourceCache.Lookup(596788627);
            colorNames[KnownColor2.DeepPink] = ResourceCache.Lookup(596788608);
            colorNames[KnownColor2.DeepSkyBlue] = ResourceCache.Lookup(596788723);
            colorNames[KnownColor2.DimGray] = ResourceCache.Lookup(596788705);
            colorNames[KnownColor2.DodgerBlue] = ResourceCache.Lookup(596788691);
            colorNames[KnownColor2.Firebrick] = ResourceCache.Lookup(596788672);
            colorNames[KnownColor2.FloralWhite] = ResourceCache.Lookup(596788528);
            colorNames[KnownColor2.ForestGreen] = ResourceCache.Lookup(596788526);
            colorNames[KnownColor2.Fuchsia] = ResourceCache.Lookup(596788508);
            colorNames[KnownColor2.Gainsboro] = ResourceCache.Lookup(596788494);
            colorNames[KnownColor2.GhostWhite] = ResourceCache.Lookup(596788606);
            colorNames[KnownColor2.Gold] = ResourceCache.Lookup(596788591);
            colorNames[KnownColor2.Goldenrod] = ResourceCache.Lookup(596788562);
            colorNames[KnownColor2.Gray] = ResourceCache.Lookup(596788546);
            colorNames[KnownColor2.Green] = ResourceCache.Lookup(596788553);
            colorNames[KnownColor2.GreenYellow] = ResourceCache.Lookup(596788413);
            colorNames[KnownColor2.Honeydew] = ResourceCache.Lookup(596788395);
            colorNames[KnownColor2.HotPink] = ResourceCache.Lookup(596788378);
            colorNames[KnownColor2.IndianRed] = ResourceCache.Lookup(596788364);
            colorNames[KnownColor2.Indigo] = ResourceCache.Lookup(596788476);
            colorNames[KnownColor2.Ivory] = ResourceCache.Lookup(596788449);
            colorNames[KnownColor2.Khaki] = ResourceCache.Lookup(596788437);
            colorNames[KnownColor2.Lavender] = ResourceCache.Lookup(596788441);
            colorNames[KnownColor2.LavenderBlush] = ResourceCache.Lookup(596788424);
            colorNames[KnownColor2.LawnGreen] = ResourceCache.Lookup(596788260);
            colorNames[KnownColor2.LemonChiffon] = ResourceCache.Lookup(596788244);
            colorNames[KnownColor2.LightBlue] = ResourceCache.Lookup(596788227);
            colorNames[KnownColor2.LightCoral] = ResourceCache.Lookup(596788339);
            colorNames[KnownColor2.LightCyan] = ResourceCache.Lookup(596788320);
            colorNames[KnownColor2.LightGoldenrodYellow] = ResourceCache.Lookup(596788304);
            colorNames[KnownColor2.LightGray] = ResourceCache.Lookup(596721611);
            colorNames[KnownColor2.LightGreen] = ResourceCache.Lookup(596789175);
            colorNames[KnownColor2.LightPink] = ResourceCache.Lookup(596789156);
            colorNames[KnownColor2.LightSalmon] = ResourceCache.Lookup(596789140);
            colorNames[KnownColor2.LightSeaGreen] = ResourceCache.Lookup(596789122);
            colorNames[KnownColor2.LightSkyBlue] = ResourceCache.Lookup(596789246);
            colorNames[KnownColor2.LightSlateGray] = ResourceCache.Lookup(596789229);
            colorNames[KnownColor2.LightSteelBlue] = ResourceCache.Lookup(596789190);
            colorNames[KnownColor2.LightYellow] = ResourceCache.Lookup(596789043);
            colorNames[KnownColor2.Lime] = ResourceCache.Lookup(596789025);
            colorNames[KnownColor2.LimeGreen] = ResourceCache.Lookup(596789012);
            colorNames[KnownColor2.Linen] = ResourceCache.Lookup(596788996);
            colorNames[KnownColor2.Magenta] = ResourceCache.Lookup(596789000);
            colorNames[KnownColor2.Maroon] = ResourceCache.Lookup(596789114);
            colorNames[KnownColor2.MediumAquamarine] = ResourceCache.Lookup(596789103);
            colorNames[KnownColor2.MediumBlue] = ResourceCache.Lookup(596789062);
            colorNames[KnownColor2.MediumOrchid] = ResourceCache.Lookup(596788919);
            colorNames[KnownColor2.MediumPurple] = ResourceCache.Lookup(596788898);
            colorNames[KnownColor2.MediumSeaGreen] = ResourceCache.Lookup(596788881);
            colorNames[KnownColor2.MediumSlateBlue] = ResourceCache.Lookup(596788874);
            colorNames[KnownColor2.MediumSpringGreen] = ResourceCache.Lookup(596788964);
            colorNames[KnownColor2.MediumTurquoise] = ResourceCache.Lookup(596788956);
            colorNames[KnownColor2.MediumVioletRed] = ResourceCache.Lookup(596788790);
            colorNames[KnownColor2.MidnightBlue] = ResourceCache.Lookup(596788768);
            colorNames[KnownColor2.MintCream] = ResourceCache.Lookup(596788767);
            colorNames[KnownColor2.MistyRose] = ResourceCache.Lookup(596788751);
            colorNames[KnownColor2.Moccasin] = ResourceCache.Lookup(596788863);
            colorNames[KnownColor2.NavajoWhite] = ResourceCache.Lookup(596788846);
            colorNames[KnownColor2.Navy] = ResourceCache.Lookup(596788828);
            colorNames[KnownColor2.OldLace] = ResourceCache.Lookup(596788803);
            colorNames[KnownColor2.Olive] = ResourceCache.Lookup(596789685);
            colorNames[KnownColor2.OliveDrab] = ResourceCache.Lookup(596789689);
            colorNames[KnownColor2.Orange] = ResourceCache.Lookup(596789673);
            colorNames[KnownColor2.OrangeRed] = ResourceCache.Lookup(596789658);
            colorNames[KnownColor2.Orchid] = ResourceCache.Lookup(596789642);
            colorNames[KnownColor2.PaleGoldenrod] = ResourceCache.Lookup(596789759);
            colorNames[KnownColor2.PaleGreen] = ResourceCache.Lookup(596789739);
            colorNames[KnownColor2.PaleTurquoise] = ResourceCache.Lookup(596789723);
            colorNames[KnownColor2.PaleVioletRed] = ResourceCache.Lookup(596789559);
            colorNames[KnownColor2.PapayaWhip] = ResourceCache.Lookup(596789539);
            colorNames[KnownColor2.PeachPuff] = ResourceCache.Lookup(596789520);
            colorNames[KnownColor2.Peru] = ResourceCache.Lookup(596789504);
            colorNames[KnownColor2.Pink] = ResourceCache.Lookup(596789623);
            colorNames[KnownColor2.Plum] = ResourceCache.Lookup(596789626);
            colorNames[KnownColor2.PowderBlue] = ResourceCache.Lookup(596789601);
            colorNames[KnownColor2.Purple] = ResourceCache.Lookup(596789598);
            colorNames[KnownColor2.Red] = ResourceCache.Lookup(596789571);
            colorNames[KnownColor2.RosyBrown] = ResourceCache.Lookup(596789577);
            colorNames[KnownColor2.RoyalBlue] = ResourceCache.Lookup(596789433);
            colorNames[KnownColor2.SaddleBrown] = ResourceCache.Lookup(596789417);
            colorNames[KnownColor2.Salmon] = ResourceCache.Lookup(596789383);
            colorNames[KnownColor2.SandyBrown] = ResourceCache.Lookup(596789384);
            colorNames[KnownColor2.SeaGreen] = ResourceCache.Lookup(596789497);
            colorNames[KnownColor2.SeaShell] = ResourceCache.Lookup(596789480);
            colorNames[KnownColor2.Sienna] = ResourceCache.Lookup(596789467);
            colorNames[KnownColor2.Silver] = ResourceCache.Lookup(596789452);
            colorNames[KnownColor2.SkyBlue] = ResourceCache.Lookup(596789297);
            colorNames[KnownColor2.SlateBlue] = ResourceCache.Lookup(596789283);
            colorNames[KnownColor2.SlateGray] = ResourceCache.Lookup(596789267);
            colorNames[KnownColor2.Snow] = ResourceCache.Lookup(596789251);
            colorNames[KnownColor2.SpringGreen] = ResourceCache.Lookup(596789366);
            colorNames[KnownColor2.SteelBlue] = ResourceCache.Lookup(596789348);
            colorNames[KnownColor2.Tan] = ResourceCache.Lookup(596789332);
            colorNames[KnownColor2.Teal] = ResourceCache.Lookup(596789338);
            colorNames[KnownColor2.Thistle] = ResourceCache.Lookup(596789313);
            colorNames[KnownColor2.Tomato] = ResourceCache.Lookup(596790195);
            colorNames[KnownColor2.Turquoise] = ResourceCache.Lookup(596790180);
            colorNames[KnownColor2.Violet] = ResourceCache.Lookup(596790164);
            colorNames[KnownColor2.Wheat] = ResourceCache.Lookup(596790169);
            colorNames[KnownColor2.White] = ResourceCache.Lookup(596790157);
            colorNames[KnownColor2.WhiteSmoke] = ResourceCache.Lookup(596790257);
            colorNames[KnownColor2.Yellow] = ResourceCache.Lookup(596790254);
            colorNames[KnownColor2.YellowGreen] = ResourceCache.Lookup(596790227);
        }
        private static void InitArgb()
        {
            // Aqua and Cyan share one value, as do Fuchsia and Magenta, so a value does not
            // identify a single color for a reverse lookup.
            colorArgb[KnownColor2.Transparent] = 16777215;
            colorArgb[KnownColor2.AliceBlue] = -984833;
            colorArgb[KnownColor2.AntiqueWhite] = -332841;
            colorArgb[KnownColor2.Aqua] = -16711681;
            colorArgb[KnownColor2.Aquamarine] = -8388652;
            colorArgb[KnownColor2.Azure] = -983041;
            colorArgb[KnownColor2.Beige] = -657956;
            colorArgb[KnownColor2.Bisque] = -6972;
            colorArgb[KnownColor2.Black] = -16777216;
            colorArgb[KnownColor2.BlanchedAlmond] = -5171;
            colorArgb[KnownColor2.Blue] = -16776961;
            colorArgb[KnownColor2.BlueViolet] = -7722014;
            colorArgb[KnownColor2.Brown] = -5952982;
            colorArgb[KnownColor2.BurlyWood] = -2180985;
            colorArgb[KnownColor2.CadetBlue] = -10510688;
            colorArgb[KnownColor2.Chartreuse] = -8388864;
            colorArgb[KnownColor2.Chocolate] = -2987746;
            colorArgb[KnownColor2.Coral] = -32944;
            colorArgb[KnownColor2.CornflowerBlue] = -10185235;
            colorArgb[KnownColor2.Cornsilk] = -1828;
            colorArgb[KnownColor2.Crimson] = -2354116;
            colorArgb[KnownColor2.Cyan] = -16711681;
            colorArgb[KnownColor2.DarkBlue] = -16777077;
            colorArgb[KnownColor2.DarkCyan] = -16741493;
            colorArgb[KnownColor2.DarkGoldenrod] = -4684277;
            colorArgb[KnownColor2.DarkGray] = -5658199;
            colorArgb[KnownColor2.DarkGreen] = -16751616;
            colorArgb[KnownColor2.DarkKhaki] = -4343957;
            colorArgb[KnownColor2.DarkMagenta] = -7667573;
            colorArgb[KnownColor2.DarkOliveGreen] = -11179217;
            colorArgb[KnownColor2.DarkOrange] = -29696;
            colorArgb[KnownColor2.DarkOrchid] = -6737204;
            colorArgb[KnownColor2.DarkRed] = -7667712;
            colorArgb[KnownColor2.DarkSalmon] = -1468806;
            colorArgb[KnownColor2.DarkSeaGreen] = -7357301;
            colorArgb[KnownColor2.DarkSlateBlue] = -12042869;
            colorArgb[KnownColor2.DarkSlateGray] = -13676721;
            colorArgb[KnownColor2.DarkTurquoise] = -16724271;
            colorArgb[KnownColor2.DarkViolet] = -7077677;
            colorArgb[KnownColor2.DeepPink] = -60269;
            colorArgb[KnownColor2.DeepSkyBlue] = -16728065;
            colorArgb[KnownColor2.DimGray] = -9868951;
            colorArgb[KnownColor2.DodgerBlue] = -14774017;
            colorArgb[KnownColor2.Firebrick] = -5103070;
            colorArgb[KnownColor2.FloralWhite] = -1296;
            colorArgb[KnownColor2.ForestGreen] = -14513374;
            colorArgb[KnownColor2.Fuchsia] = -65281;
            colorArgb[KnownColor2.Gainsboro] = -2302756;
            colorArgb[KnownColor2.GhostWhite] = -460545;
            colorArgb[KnownColor2.Gold] = -10496;
            colorArgb[KnownColor2.Goldenrod] = -2448096;
            colorArgb[KnownColor2.Gray] = -8355712;
            colorArgb[KnownColor2.Green] = -16744448;
            colorArgb[KnownColor2.GreenYellow] = -5374161;
            colorArgb[KnownColor2.Honeydew] = -983056;
            colorArgb[KnownColor2.HotPink] = -38476;
            colorArgb[KnownColor2.IndianRed] = -3318692;
            colorArgb[KnownColor2.Indigo] = -11861886;
            colorArgb[KnownColor2.Ivory] = -16;
            colorArgb[KnownColor2.Khaki] = -989556;
            colorArgb[KnownColor2.Lavender] = -1644806;
            colorArgb[KnownColor2.LavenderBlush] = -3851;
            colorArgb[KnownColor2.LawnGreen] = -8586240;
            colorArgb[KnownColor2.LemonChiffon] = -1331;
            colorArgb[KnownColor2.LightBlue] = -5383962;
            colorArgb[KnownColor2.LightCoral] = -1015680;
            colorArgb[KnownColor2.LightCyan] = -2031617;
            colorArgb[KnownColor2.LightGoldenrodYellow] = -329006;
            colorArgb[KnownColor2.LightGray] = -2894893;
            colorArgb[KnownColor2.LightGreen] = -7278960;
            colorArgb[KnownColor2.LightPink] = -18751;
            colorArgb[KnownColor2.LightSalmon] = -24454;
            colorArgb[KnownColor2.LightSeaGreen] = -14634326;
            colorArgb[KnownColor2.LightSkyBlue] = -7876870;
            colorArgb[KnownColor2.LightSlateGray] = -8943463;
            colorArgb[KnownColor2.LightSteelBlue] = -5192482;
            colorArgb[KnownColor2.LightYellow] = -32;
            colorArgb[KnownColor2.Lime] = -16711936;
            colorArgb[KnownColor2.LimeGreen] = -13447886;
            colorArgb[KnownColor2.Linen] = -331546;
            colorArgb[KnownColor2.Magenta] = -65281;
            colorArgb[KnownColor2.Maroon] = -8388608;
            colorArgb[KnownColor2.MediumAquamarine] = -10039894;
            colorArgb[KnownColor2.MediumBlue] = -16777011;
            colorArgb[KnownColor2.MediumOrchid] = -4565549;
            colorArgb[KnownColor2.MediumPurple] = -7114533;
            colorArgb[KnownColor2.MediumSeaGreen] = -12799119;
            colorArgb[KnownColor2.MediumSlateBlue] = -8689426;
            colorArgb[KnownColor2.MediumSpringGreen] = -16713062;
            colorArgb[KnownColor2.MediumTurquoise] = -12004916;
            colorArgb[KnownColor2.MediumVioletRed] = -3730043;
            colorArgb[KnownColor2.MidnightBlue] = -15132304;
            colorArgb[KnownColor2.MintCream] = -655366;
            colorArgb[KnownColor2.MistyRose] = -6943;
            colorArgb[KnownColor2.Moccasin] = -6987;
            colorArgb[KnownColor2.NavajoWhite] = -8531;
            colorArgb[KnownColor2.Navy] = -16777088;
            colorArgb[KnownColor2.OldLace] = -133658;
            colorArgb[KnownColor2.Olive] = -8355840;
            colorArgb[KnownColor2.OliveDrab] = -9728477;
            colorArgb[KnownColor2.Orange] = -23296;
            colorArgb[KnownColor2.OrangeRed] = -47872;
            colorArgb[KnownColor2.Orchid] = -2461482;
            colorArgb[KnownColor2.PaleGoldenrod] = -1120086;
            colorArgb[KnownColor2.PaleGreen] = -6751336;
            colorArgb[KnownColor2.PaleTurquoise] = -5247250;
            colorArgb[KnownColor2.PaleVioletRed] = -2396013;
            colorArgb[KnownColor2.PapayaWhip] = -4139;
            colorArgb[KnownColor2.PeachPuff] = -9543;
            colorArgb[KnownColor2.Peru] = -3308225;
            colorArgb[KnownColor2.Pink] = -16181;
            colorArgb[KnownColor2.Plum] = -2252579;
            colorArgb[KnownColor2.PowderBlue] = -5185306;
            colorArgb[KnownColor2.Purple] = -8388480;
            colorArgb[KnownColor2.Red] = -65536;
            colorArgb[KnownColor2.RosyBrown] = -4419697;
            colorArgb[KnownColor2.RoyalBlue] = -12490271;
            colorArgb[KnownColor2.SaddleBrown] = -7650029;
            colorArgb[KnownColor2.Salmon] = -360334;
            colorArgb[KnownColor2.SandyBrown] = -744352;
            colorArgb[KnownColor2.SeaGreen] = -13726889;
            colorArgb[KnownColor2.SeaShell] = -2578;
            colorArgb[KnownColor2.Sienna] = -6270419;
            colorArgb[KnownColor2.Silver] = -4144960;
            colorArgb[KnownColor2.SkyBlue] = -7876885;
            colorArgb[KnownColor2.SlateBlue] = -9807155;
            colorArgb[KnownColor2.SlateGray] = -9404272;
            colorArgb[KnownColor2.Snow] = -1286;
            colorArgb[KnownColor2.SpringGreen] = -16711809;
            colorArgb[KnownColor2.SteelBlue] = -12156236;
            colorArgb[KnownColor2.Tan] = -2968436;
            colorArgb[KnownColor2.Teal] = -16744320;
            colorArgb[KnownColor2.Thistle] = -2572328;
            colorArgb[KnownColor2.Tomato] = -40121;
            colorArgb[KnownColor2.Turquoise] = -12525360;
            colorArgb[KnownColor2.Violet] = -1146130;
            colorArgb[KnownColor2.Wheat] = -663885;
            colorArgb[KnownColor2.White] = -1;
            colorArgb[KnownColor2.WhiteSmoke] = -657931;
            colorArgb[KnownColor2.Yellow] = -256;
            colorArgb[KnownColor2.YellowGreen] = -6632142;
        }
    }
}
