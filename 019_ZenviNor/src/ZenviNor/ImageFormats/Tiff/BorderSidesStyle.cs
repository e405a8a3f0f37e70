/*
 * Describes a border-width shorthand style property. The parsed value's children are expanded to
 * exactly four entries using the usual CSS one-to-four-value pattern. Each entry is then written
 * to the sink under its own property name, and the important flag is passed through. Keyword and
 * GetValueType identify the property, and IsConstant reports false.
 */
using System;
using ZenviNor.FileFormats.Tiff.Enums;
using ZenviNor.FileFormats.Tiff.TiffMetadata;

namespace ZenviNor.ImageFormats.Tiff
{
    internal sealed class BorderSidesStyle : PropertyWriterBase
    {
        [System.Runtime.CompilerServices.SpecialName]
        public override string Keyword()
        {
            return ResourceStrings2.GetString(-923513870);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override CssProperty GetValueType()
        {
            return CssProperty.BorderWidth;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override bool IsConstant()
        {
            return false;
        }

        public override void ApplyBorder(StyleResolver resolver, IFileSink sink, IValueAccessor value, bool important)
        {
            // Expansion by count: one value a becomes a,a,a,a; two values a,b become a,b,a,b;
            // three values a,b,c become a,b,c,b; four values are kept as given.
            System.Collections.Generic.IList<IValueAccessor> values = ChildCollector.Collect(value);
            switch (values.Count)
            {
                case 1:
                    {
                        values.Add(values[0]);
                        values.Add(values[0]);
                        values.Add(values[0]);
                        break;
                    }

                case 2:
                    {
                        values.Add(values[0]);
                        values.Add(values[1]);
                        break;
                    }

                case 3:
                    {
                        values.Add(values[1]);
                        break;
                    }
            }
            // Five or more children are rejected, and the error is built from the first surplus
            // one.
            if (values.Count > 4)
            {
                throw FromIdentifier(values[4]);
            }
            // The four entries are written in index order 0 to 3, each under its own
            // resource-string name and with the same important flag.
            sink.WriteFile(ResourceStrings2.GetString(-923514284), values[0], important);
            sink.WriteFile(ResourceStrings2.GetString(-923514323), values[1], important);
            sink.WriteFile(ResourceStrings2.GetString(-923514364), values[2], important);
            sink.WriteFile(ResourceStrings2.GetString(-923514342), values[3], important);
        }
    }
}
