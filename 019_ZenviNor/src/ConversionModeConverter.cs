/*
 * Converts ConversionMode4 values to and from text, using one resource string per mode. Encode and
 * TryParse read the same nine resource ids, so a mode written by Encode parses back to the same
 * mode. This holds as long as the stored string is already lower case, because only the input side
 * is lowered.
 */
using System;

        internal sealed class ConversionModeConverter : EnumConverterBase<ConversionMode4>
        {
            /// <summary>
            /// Each of the nine named modes maps to its own resource string.
            /// </summary>
            public override string Encode(
              ConversionMode4 value)
            {
                switch (value)
                {
                    case ConversionMode4.Light:
                        return ResourceStrings2.GetString(-923434261);
                    case ConversionMode4.Sunlight:
                        return ResourceStrings2.GetString(-923518852);
                    case ConversionMode4.Global:
                        return ResourceStrings2.GetString(-923518890);
                    case ConversionMode4.Dynamic:
                        return ResourceStrings2.GetString(-923518944);
                    case ConversionMode4.Night:
                        return ResourceStrings2.GetString(-923518928);
                    case ConversionMode4.Panorama:
                        return ResourceStrings2.GetString(-923518965);
                    case ConversionMode4.Hdr360:
                        return ResourceStrings2.GetString(-923518489);
                    case ConversionMode4.PhysicalSky:
                        return ResourceStrings2.GetString(-923518488);
                    case ConversionMode4.Hdr360Ambient:
                        return ResourceStrings2.GetString(-923518525);
                    default:
                        // Any value outside the nine named members, such as a cast integer, throws
                        // an ArgumentException.
                        throw new ArgumentException(ResourceStrings2.GetString(-923334613));
                }
            }

            /// <summary>
            /// Unknown text returns false and sets the result to the default mode.
            /// </summary>
            public override bool TryParse(
              string text,
              out ConversionMode4 result)
            {
                // The text is lowered with the current culture before any comparison, so
                // differently cased input matches. A null text throws a NullReferenceException
                // here instead of returning false.
                string lowered = text.ToLower();
                // The comparisons run in enum order and the first match returns.
                if (lowered == ResourceStrings2.GetString(-923434261))
                {
                    result = ConversionMode4.Light;
                    return true;
                }
                if (lowered == ResourceStrings2.GetString(-923518852))
                {
                    result = ConversionMode4.Sunlight;
                    return true;
                }
                if (lowered == ResourceStrings2.GetString(-923518890))
                {
                    result = ConversionMode4.Global;
                    return true;
                }
                if (lowered == ResourceStrings2.GetString(-923518944))
                {
                    result = ConversionMode4.Dynamic;
                    return true;
                }
                if (lowered == ResourceStrings2.GetString(-923518928))
                {
                    result = ConversionMode4.Night;
                    return true;
                }
                if (lowered == ResourceStrings2.GetString(-923518965))
                {
                    result = ConversionMode4.Panorama;
                    return true;
                }
                if (lowered == ResourceStrings2.GetString(-923518489))
                {
                    result = ConversionMode4.Hdr360;
                    return true;
                }
                if (lowered == ResourceStrings2.GetString(-923518488))
                {
                    result = ConversionMode4.PhysicalSky;
                    return true;
                }
                if (lowered == ResourceStrings2.GetString(-923518525))
                {
                    result = ConversionMode4.Hdr360Ambient;
                    return true;
                }
                result = default(ConversionMode4);
                return false;
            }
        }
