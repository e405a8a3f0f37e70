/*
 * Reads and writes the colorant fields stored under xmpG keys in the underlying complex type,
 * turning stored text into enums and typed numbers. Mode is read-only and decides which
 * color-space subclass AsComplexType produces, while ColorType can be read and written. SetText
 * sends each numeric component key to a real or integer setter so that its text is stored with the
 * right type. The descriptor list tells callers which keys are known and how they may be accessed,
 * and the color-space subclasses add their own keys to it.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Standards.Xmp.Dom;
using GalnoRas.Metadata.Tagging;

namespace GalnoRas.Metadata.Standards.Xmp
{
    /// <summary>
    /// Represents base class for Colorants structure that lets you define named colors.
    /// For more information about Colorant structure, please visit <see href="http://www.adobe.com/ru/devnet/xmp/library/XMPScripting/XMPStructures/Colorants.html">Adobe's site</see>.
    /// </summary>
    [ComVisible(false)]
    public class XmpColorantBase : XmpComplexType
    {
        /// <summary>
        /// Gets a mode used to specify the color space for an XmpColorantBase.
        /// </summary>
        public XmpColorantColorMode Mode
        {
            get
            {
                // The match is exact and case-sensitive, so a lowercase "rgb" or a missing mode
                // gives Undefined.
                switch (GetString("xmpG:mode"))
                {
                    case "RGB":
                        return XmpColorantColorMode.Rgb;
                    case "CMYK":
                        return XmpColorantColorMode.Cmyk;
                    case "LAB":
                        return XmpColorantColorMode.Lab;
                    default:
                        return XmpColorantColorMode.Undefined;
                }
            }
        }

        /// <summary>
        /// Gets or sets a string containing a name for the colorant. 
        /// </summary>
        public string SwatchName { get => GetString("xmpG:swatchName"); set => SetText("xmpG:swatchName", value); }

        /// <summary>
        /// Gets or sets a string value that indicates whether the color is a process color or a spot color.
        /// </summary>
        public XmpColorType? ColorType
        {
            get
            {
                // Any other stored text, including lowercase forms, reads as null instead of
                // throwing.
                switch (GetString("xmpG:type"))
                {
                    case "PROCESS":
                        return XmpColorType.Process;
                    case "SPOT":
                        return XmpColorType.Spot;
                    default:
                        return null;
                }
            }

            set
            {
                switch (value)
                {
                    case XmpColorType.Spot:
                        SetText("xmpG:type", "SPOT");
                        break;
                    case XmpColorType.Process:
                        SetText("xmpG:type", "PROCESS");
                        break;
                    // A null value writes an empty string rather than removing the key. The getter
                    // then reads it back as null through its default case.
                    default:
                        SetText("xmpG:type", string.Empty);
                        break;
                }
            }
        }

        /// <summary>
        /// Picks the subclass from the stored Mode and returns a newly constructed instance of it.
        /// When the mode is Undefined, the object itself is returned unchanged.
        /// </summary>
        internal override XmpComplexType AsComplexType()
        {
            switch (Mode)
            {
                case XmpColorantColorMode.Rgb:
                    return new XmpColorantRgb();
                case XmpColorantColorMode.Cmyk:
                    return new XmpColorantCmyk();
                case XmpColorantColorMode.Lab:
                    return new XmpColorantLab();
                default:
                    return this;
            }
        }

        /// <summary>
        /// For example, SetText("xmpG:cyan", "50") goes to SetReal, while "xmpG:red" goes to
        /// SetInteger. The Lab L value is grouped with the reals and Lab A and B with the integers.
        /// </summary>
        internal override void SetText(string key, string value)
        {
            switch (key)
            {
                case "xmpG:magenta":
                case "xmpG:yellow":
                case "xmpG:cyan":
                case "xmpG:black":
                case "xmpG:L":
                    SetReal(key, value);
                    break;
                case "xmpG:red":
                case "xmpG:green":
                case "xmpG:blue":
                case "xmpG:A":
                case "xmpG:B":
                    SetInteger(key, value);
                    break;
                // Keys not listed here, such as xmpG:type and xmpG:swatchName, are stored as plain
                // text.
                default:
                    base.SetText(key, value);
                    break;
            }
        }

        /// <summary>
        /// The CMYK and Lab subclasses yield their own component keys first and then these three.
        /// Mode is readable only, while type and swatchName allow full access.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            yield return XmpPropertyDescriptor.CreateScalar("xmpG:mode", typeof(XmpText), PropertyAccessLevels.Read);
            yield return XmpPropertyDescriptor.CreateScalar("xmpG:type", typeof(XmpText), PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("xmpG:swatchName", typeof(XmpText), PropertyAccessLevels.Full);
        }
    }
}
