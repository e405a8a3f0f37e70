/*
 * Models a thumbnail as a complex XMP value with width, height, format and a base64-encoded image
 * stored under xmpGImg-prefixed names. The sizing constructor and the dimension setters check
 * values against zero before storing them. ImageData decodes the stored base64 text on each read.
 * The SetText override turns text written to the width or height names into integers, matching the
 * XmpInteger types listed by FetchKnownPropertyDescriptors.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

#pragma warning disable 1591
namespace GalnoRas.Metadata.Standards.Xmp
{
    /// <summary>
    /// The XMP thumbnail type is used for a graphical image representing a complete resource.
    /// </summary>
    [ComVisible(false)]
    public sealed partial class XmpThumbnail : XmpComplexType
	{
        public XmpThumbnail(int width, int height)
            : this()
        {
            // Zero passes these checks; the values are then assigned through the properties, whose
            // setters check them again.
            Guard.ThrowIfLessThan(width, 0d, "width");
            Guard.ThrowIfLessThan(height, 0d, "height");

            Width = width;
            Height = height;
        }

	    public int? Width
		{
            get { return GetInteger("xmpGImg:width"); }
            set
            {
                Guard.ThrowIfLessThan(value, 0d, "value");
                SetValue("xmpGImg:width", value);
            }
		}

	    public int? Height
		{
            get { return GetInteger("xmpGImg:height"); }
            set
            {
                Guard.ThrowIfLessThan(value, 0d, "value");
                SetValue("xmpGImg:height", value);
            }
		}

        public string ImageBase64
        {
            get { return GetString("xmpGImg:image"); }
            set { SetText("xmpGImg:image", value); }
        }

        public byte[] ImageData
        {
            get
            {
                var base64 = ImageBase64;
                // Null or empty text gives null instead of an empty array. Other text is decoded
                // anew on every read, so "AQID" yields the three bytes 1, 2, 3, and text that is
                // not valid base64 makes Convert throw FormatException.
                return string.IsNullOrEmpty(base64) ? null : Convert.FromBase64String(base64);
            }
        }

	    public string Format
		{
            get { return GetString("xmpGImg:format"); }
            set { SetText("xmpGImg:format", value); }
		}

        /// <summary>
        /// Width and height names go to SetInteger so their text is stored as integers; all other
        /// names use the base text handling.
        /// </summary>
        internal override void SetText(string propertyName, string value)
        {
            if (propertyName == "xmpGImg:width" || propertyName == "xmpGImg:height")
            {
                SetInteger(propertyName, value);
                return;
            }

            base.SetText(propertyName, value);
        }

        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            yield return XmpPropertyDescriptor.CreateScalar("xmpGImg:format", typeof(XmpText), PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("xmpGImg:width", typeof(XmpInteger), PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("xmpGImg:height", typeof(XmpInteger), PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("xmpGImg:image", typeof(XmpText), PropertyAccessLevels.Full);
        }
	}
}
