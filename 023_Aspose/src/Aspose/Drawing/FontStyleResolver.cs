/*
 * Exposes a font's names, style and one metrics value by reading them from its Descriptor, cast to
 * GlyphMapper or MetricsProvider. Glyph lookups, access flags and raw font data are not offered
 * and throw UnsupportedOperationError, while SetFontData ignores its input. The style is not
 * stored but worked out on each read, from the same string FullName returns and from an italic
 * angle.
 */
using Aspose.GlobalCS;
using Aspose.GlobalCS.Text;

namespace Aspose.Drawing
{
    internal sealed class FontStyleResolver : FontDescriptor
    {
        internal FontStyleResolver(EncodingInput input) : base(input)
        {
        }

        internal override FontRecord GetFontData()
        {
            throw new UnsupportedOperationError(ResourceStrings.GetString(-1405622462));
        }

        internal override void SetFontData(FontRecord record)
        {
        }

        public override EncodingBase Descriptor
        {
            get { return base.Descriptor; }
        }

        public override string FamilyName
        {
            get { return ((GlyphMapper)this.Descriptor).v(); }
        }

        public override string GetFamilyName()
        {
            return ((GlyphMapper)this.Descriptor).d();
        }

        public override string FullName
        {
            get { return ((GlyphMapper)this.Descriptor).c(); }
        }

        public override FontStyle2 Style
        {
            get { return this.ResolveStyle(); }
        }

        public override int MetricsValue
        {
            get
            {
                // Only this property checks for a missing Descriptor, and it yields 0 in that
                // case.
                if (this.Descriptor != null)
                {
                    return ((MetricsProvider)this.Descriptor).oeiFd().d();
                }
                return 0;
            }
        }

        public override FallbackSample GetGlyphByName(string name, LookupOptions options)
        {
            throw new UnsupportedOperationError(ResourceStrings.GetString(-1405622462));
        }

        public override FallbackSample GetGlyphMetrics(AccessFlag flag, LookupOptions options)
        {
            throw new UnsupportedOperationError(ResourceStrings.GetString(-1405622462));
        }

        public override AccessFlag[] GetAccessFlags()
        {
            throw new UnsupportedOperationError(ResourceStrings.GetString(-1405622462));
        }

        /// <summary>
        /// Combines flags from the full name and the italic angle. For example, a name containing
        /// the first looked-up text with an angle of -12 gives Bold | Italic, and a name containing
        /// none of the texts with an angle of 0 gives Regular.
        /// </summary>
        private FontStyle2 ResolveStyle()
        {
            FontStyle2 style = default(FontStyle2);
            string name = ((GlyphMapper)this.Descriptor).c();
            double italicAngle = ((GlyphMapper)this.Descriptor).kld();
            // A null name skips the name tests, but the angle is still tested.
            if (name != null)
            {
                // Lowering the name makes the name tests ignore its case, but the looked-up texts
                // are compared exactly as given.
                string lower = name.ToLowerInvariant();
                if (lower.IndexOf(ResourceStrings.GetString(-1405742407)) != -1)
                {
                    style |= FontStyle2.Bold;
                }
                // Any nonzero angle, positive or negative, counts as italic, even when neither of
                // the two italic texts appears in the name.
                if (italicAngle != 0d || lower.IndexOf(ResourceStrings.GetString(-1405633460)) != -1 || lower.IndexOf(ResourceStrings.GetString(-1405623132)) != -1)
                {
                    style |= FontStyle2.Italic;
                }
            }
            else if (italicAngle != 0d)
            {
                style |= FontStyle2.Italic;
            }
            // Regular is used only when no other flag was set, so this code never combines it with
            // Bold or Italic.
            if (style == default(FontStyle2))
            {
                style = FontStyle2.Regular;
            }
            return style;
        }
    }
}
