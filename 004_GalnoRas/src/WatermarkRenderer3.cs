/*
 * Adds a text or image watermark to HTML output by editing its markup as a string. Process keeps
 * only HTML streams whose options carry a watermark. One AddWatermarkToHTML overload then decodes
 * the content as UTF-8, puts a style block before each </head>, and inserts a watermark div, built
 * from the style helpers, after each body tag. With AutoAlign the div sits inside a full-height
 * container and is centred and rotated; otherwise it is placed at the given Top, Left, Width and
 * Height. The result is written back into the same package's Content.
 */
using Options = GalnoRas.Conversion.Options.Convert;
using System.Threading;
using System.Text;
using System.Text.RegularExpressions;
using GalnoRas.Conversion.FileTypes;
using System;
using System.Globalization;
using System.Net;

internal sealed class WatermarkRenderer3 : IConvertProcessor
    {
        /// <summary>
        /// Adds watermark to <paramref name="package"/> instance.
        /// </summary>
        /// <param name="package">Package to add watermark.</param>
        /// <param name="quavaLioptions">Options for conversion.</param>
        /// <param name="cancellationToken">Cancellation token to cancel operation.</param>
        /// <returns>Package with watermark.</returns>
        public IConvertibleDocument Process(IConvertibleDocument package, Options.QuavaLioptions quavaLioptions, CancellationToken cancellationToken = default)
        {
            // Anything that is not a WebDocumentStream, or options that carry no watermark
            // settings, comes back unchanged as the same instance.
            if (!(package is WebDocumentStream streamPackage && quavaLioptions is Options.IWatermarkedQuavaLioptions watermarkedQuavaLioptions))
            {
                return package;
            }

            // Only Htm and Html streams are edited; other web types pass through.
            if (streamPackage.FileType != WebFileType.Htm && streamPackage.FileType != WebFileType.Html)
            {
                return package;
            }

            // Text options are checked first. A Watermark of any other type, including null,
            // leaves the package as it is.
            if (watermarkedQuavaLioptions.Watermark is Options.WatermarkTextOptions textWatermarkOptions)
            {
                return this.AddWatermarkToHTML(
                    streamPackage,
                    textWatermarkOptions);
            }

            if (watermarkedQuavaLioptions.Watermark is Options.WatermarkImageOptions imageWatermarkOptions)
            { 
                return AddWatermarkToHTML(
                    streamPackage,
                    imageWatermarkOptions);
            }

            return package;
        }

        private Options.Font GetWatermarkOptionsFont(Options.WatermarkTextOptions textWatermarkOptions)
        {
            // A missing font falls back to Font.CreateDefault, so the style always has family,
            // size and weight values.
            return textWatermarkOptions.WatermarkFont ?? Options.Font.CreateDefault();
        }

        private IConvertibleDocument AddWatermarkToHTML(WebDocumentStream package, Options.WatermarkTextOptions textWatermarkOptions)
        {
            var outputString = Encoding.UTF8.GetString(StreamExtensions.ToByteArray(package.Content));
            
            const string pattern = "<style type='text/css'>{0}</style></head>";
            // The style element carries only the body rule from GetWatermarkBeforeStyle. It takes
            // the place of the closing head tag and re-adds that tag.
            var sourceReplacement = $@"{string.Format(pattern, this.GetWatermarkBeforeStyle())}";

            // The doubled html/body prefix is collapsed first, so the body tag inside it does not
            // gain a watermark. string.Replace then swaps every </head>, and a page without one
            // gets no style block.
            string watermarkedString = outputString.Replace("<html><body><html>", "<html>").Replace("</head>", sourceReplacement);

            string replacedHtml = watermarkedString;
            
            if (textWatermarkOptions.AutoAlign)
            {
                // The lazy body pattern keeps the tag's attributes through $1, and Singleline lets
                // them span lines. Regex.Replace acts on every match, so each body tag gets its
                // own watermark, as does any tag that starts with <body.
                replacedHtml = Regex.Replace(replacedHtml, "<body(.*?)>", "<body$1><div class=\"watermark_container\" style=\"" + this.GetWatermarkStyleEnclosing(textWatermarkOptions) + "\"><div class=\"watermark\" style=\"" + this.GetWatermarkAutoAlignStyle(textWatermarkOptions) + "\">" + EncodeWatermarkText(textWatermarkOptions.Text) + "</div></div>", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);
            }
            else
            {
                // Without AutoAlign the style goes into a single-quoted attribute, so
                // GetWatermarkStyle output must not contain single quotes.
                replacedHtml = Regex.Replace(replacedHtml, "<body(.*?)>", "<body$1><div class=\"watermark\" style='" + this.GetWatermarkStyle(textWatermarkOptions) + "'>" + EncodeWatermarkText(textWatermarkOptions.Text) + "</div>", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);
            }
            
            // The edited text is written with Stream.Write at the stream's current position; the
            // stream is not rewound or truncated here. Empty text writes nothing.
            if (!string.IsNullOrEmpty(replacedHtml))
            {
                var bytes = Encoding.UTF8.GetBytes(replacedHtml);
                package.Content.Write(bytes, 0, bytes.Length);
            }

            return package;
        }

        private static string EncodeWatermarkText(string text)
        {
            // HtmlEncode escapes markup characters in the text. Each $ is then doubled because the
            // result is used in a Regex.Replace replacement: text "$1" becomes "$$1" and displays
            // as $1 rather than as the body attributes.
            var encoded = WebUtility.HtmlEncode(text);

            // A null result passes through, and string concatenation treats it as empty, which
            // leaves the div without text.
            return encoded == null ? null : encoded.Replace("$", "$$");
        }

        private IConvertibleDocument AddWatermarkToHTML(WebDocumentStream package, Options.WatermarkImageOptions imageWatermarkOptions)
        {
            var outputString = Encoding.UTF8.GetString(StreamExtensions.ToByteArray(package.Content));

            const string pattern = "<style type='text/css'>{0}</style></head>";
            var sourceReplacement = $@"{string.Format(pattern, this.GetWatermarkBeforeStyle())}";

            string watermarkedString = outputString.Replace("<html><body><html>", "<html>").Replace("</head>", sourceReplacement);

            string replacedHtml = watermarkedString;

            if (imageWatermarkOptions.AutoAlign)
            {
                // The base64 data URL uses only letters, digits, +, / and =, so it needs no $
                // escaping in the replacement.
                replacedHtml = Regex.Replace(replacedHtml, "<body(.*?)>", "<body$1><div class=\"watermark_container\" style=\"" + this.GetWatermarkStyleEnclosing(imageWatermarkOptions) + "\"><div class=\"watermark\" style=\"" + this.GetWatermarkImageStyle(imageWatermarkOptions) + "\"></div></div>", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);
            }
            else
            {
                replacedHtml = Regex.Replace(replacedHtml, "<body(.*?)>", "<body$1><div class=\"watermark\" style='" + this.GetWatermarkStyle(imageWatermarkOptions) + "'></div>", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);
            }

            if (!string.IsNullOrEmpty(replacedHtml))
            {
                var bytes = Encoding.UTF8.GetBytes(replacedHtml);
                package.Content.Write(bytes, 0, bytes.Length);
            }

            return package;
        }

        /// <summary>
        /// Gets the before style.
        /// </summary>
        /// <returns>The before style.</returns>
        private string GetWatermarkBeforeStyle()
        {
            // Making body the positioned ancestor anchors the absolute watermark's top and left to
            // the body.
            return @"body {
                    position: relative;
                }";
        }

        /// <summary>
        /// Gets the style.
        /// </summary>
        /// <param name="textWatermarkOptions">The text watermark options.</param>
        /// <returns>The style.</returns>
        private string GetWatermarkStyle(Options.WatermarkTextOptions textWatermarkOptions)
        {
            var font = this.GetWatermarkOptionsFont(textWatermarkOptions);
            // The colour becomes a six-digit hex code with two uppercase hex digits per channel;
            // for example, R 255, G 0, B 128 gives #FF0080. Alpha is dropped.
            var hexColor = "#";
            hexColor += textWatermarkOptions.Color.R.ToString("X2");
            hexColor += textWatermarkOptions.Color.G.ToString("X2");
            hexColor += textWatermarkOptions.Color.B.ToString("X2");

            // Background puts the div at z-index -1000, behind the content; otherwise it is at
            // 1000, above it. Opacity is 1 minus Transparency rounded to two places, with any
            // decimal comma turned into a point for CSS, so 0.3 gives 0.7 and alpha(opacity=70).
            // font-weight may come out blank or as "bold italic".
            var style = $@"
                position: absolute;
                z-index: {(textWatermarkOptions.Background ? -1000 : 1000)};
                top: {textWatermarkOptions.Top}px;
                left: {textWatermarkOptions.Left}px;
                width: {textWatermarkOptions.Width}px;
                height: {textWatermarkOptions.Height}px;
                font-family: {font.FamilyName};
                font-size: {font.Size}px;
                font-weight: {(font.Bold ? "bold" : "")} {(font.Italic ? "italic" : "")};
                color: {hexColor};
                opacity: {(Math.Round(1 - textWatermarkOptions.Transparency, 2)).ToString(CultureInfo.CurrentCulture).Replace(',', '.')};
                filter: alpha(opacity={Math.Round((1 - textWatermarkOptions.Transparency) * 100, 0)}); /* For IE8 and earlier */
                -ms-transform: rotate({textWatermarkOptions.RotationAngle}deg); /* IE 9 */
                -webkit-transform: rotate({textWatermarkOptions.RotationAngle}deg); /* Chrome, Safari, Opera */
                transform: rotate({textWatermarkOptions.RotationAngle}deg);
              ";

            return style;
        }

        /// <summary>
        /// The auto-aligned text ignores the font, size and angle options. It is always rotated -45
        /// degrees, sized to 14% of the viewport width and centred by flex across the full height
        /// of its container; only colour and opacity come from the options.
        /// </summary>
        private string GetWatermarkAutoAlignStyle(Options.WatermarkTextOptions textWatermarkOptions)
        {
            var hexColor = "#";
            hexColor += textWatermarkOptions.Color.R.ToString("X2");
            hexColor += textWatermarkOptions.Color.G.ToString("X2");
            hexColor += textWatermarkOptions.Color.B.ToString("X2");

            var style = $@"            
                color: {hexColor};
                opacity: {(Math.Round(1 - textWatermarkOptions.Transparency, 2)).ToString(CultureInfo.CurrentCulture).Replace(',', '.')};
                filter: alpha(opacity={Math.Round((1 - textWatermarkOptions.Transparency) * 100, 0)}); /* For IE8 and earlier */,
                -ms-transform: rotate(-45deg); /* IE 9 */
                -webkit-transform: rotate(-45deg); /* Chrome, Safari, Opera */
                transform: rotate(-45deg);
                text-align: center;
                font-size: 14vw;
                margin: auto;
                align-items: center;
                display: flex;
                justify-content: center;
                height: 100%;
            ";

            return style;
        }

         private string GetWatermarkStyle(Options.WatermarkImageOptions imageWatermarkOptions)
        {
            // The raw Image bytes are embedded as a data URL labelled PNG and stretched to exactly
            // Width by Height pixels.
            var style = $@"
                position: absolute;
                top: {imageWatermarkOptions.Top}px;
                left: {imageWatermarkOptions.Left}px;
                width: {imageWatermarkOptions.Width}px;
                height: {imageWatermarkOptions.Height}px;
                opacity: {(Math.Round(1 - imageWatermarkOptions.Transparency, 2)).ToString(CultureInfo.CurrentCulture).Replace(',', '.')};
                filter: alpha(opacity={Math.Round((1 - imageWatermarkOptions.Transparency) * 100, 0)}); /* For IE8 and earlier */,
                -ms-transform: rotate({imageWatermarkOptions.RotationAngle}deg); /* IE 9 */
                -webkit-transform: rotate({imageWatermarkOptions.RotationAngle}deg); /* Chrome, Safari, Opera */
                transform: rotate({imageWatermarkOptions.RotationAngle}deg);
                z-index: {(imageWatermarkOptions.Background ? -1000 : 1000)};
                background-image: url(data:image/png;base64,{Convert.ToBase64String(imageWatermarkOptions.Image)});
                background-size: {imageWatermarkOptions.Width}px {imageWatermarkOptions.Height}px;
            ";

            return style;
        }

        private string GetWatermarkImageStyle(Options.WatermarkImageOptions imageWatermarkOptions)
        {
            // The auto-aligned image fills its container and is scaled with contain, which keeps
            // its aspect ratio and centres it without repeats.
            var style = $@"
                opacity: {(Math.Round(1 - imageWatermarkOptions.Transparency, 2)).ToString(CultureInfo.CurrentCulture).Replace(',', '.')};
                filter: alpha(opacity={Math.Round((1 - imageWatermarkOptions.Transparency) * 100, 0)}); /* For IE8 and earlier */,
                -ms-transform: rotate({imageWatermarkOptions.RotationAngle}deg); /* IE 9 */
                -webkit-transform: rotate({imageWatermarkOptions.RotationAngle}deg); /* Chrome, Safari, Opera */
                transform: rotate(-45deg);
                position: absolute;
                width: 100%;
                height: 100%;
                background: url(data:image/png;base64,{Convert.ToBase64String(imageWatermarkOptions.Image)}) center center no-repeat;
                background-size: contain;
            ";

            return style;
        }

        /// <summary>
        /// Gets the style enclosing.
        /// </summary>
        /// <param name="textWatermarkOptions">The text watermark options.</param>
        /// <returns>The style enclosing.</returns>
        private string GetWatermarkStyleEnclosing(Options.WatermarkTextOptions textWatermarkOptions)
        {
            // string.Format fills {0} with the z-index, so any literal brace added to this CSS
            // must be doubled or Format throws FormatException.
            var styleEncl = @"
                position: absolute;
                overflow: hidden;
                display: inline;
                height: 100%;
                z-index: {0}; 
            ";

            // A Background value of -1000 keeps the container behind the page content; otherwise
            // 1000 keeps it in front. overflow hidden clips the rotated watermark to the
            // container.
            styleEncl = string.Format(styleEncl, (textWatermarkOptions.Background ? -1000 : 1000));

            return styleEncl;
        }

        private string GetWatermarkStyleEnclosing(Options.WatermarkImageOptions imageWatermarkOptions)
        {
            // Unlike the text container, this one also sets width to 100%, which gives the image's
            // 100% box a definite width to fill.
            var styleEncl = @"
                position: absolute;
                overflow: hidden;
                display: inline;
                height: 100%;
                width: 100%;
                z-index: {0}; 
            ";

            styleEncl = string.Format(styleEncl, (imageWatermarkOptions.Background ? -1000 : 1000));

            return styleEncl;
        }        
    }
