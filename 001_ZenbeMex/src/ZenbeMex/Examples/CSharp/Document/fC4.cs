using ZenbeMex;

namespace ZenbeMex.Examples.CSharp.Document
{
    /// <summary>
    /// Applies page setup options from a profile to the sections of an existing Word document.
    /// </summary>
    internal sealed class fC4 : iC4
    {
        /// <summary>
        /// Creates a helper targeting the given document with a profile.
        /// </summary>
        internal fC4(ZenbeMex.Document document, KC3 profile) : base(document, profile) { }

        internal override void iC4iFc(ZenbeMex.Section section)
        {
        }

        /// <summary>
        /// Applies page-setup properties from the profile: paper size, orientation,
        /// page numbering style, chapter separator, heading level for chapters,
        /// starting page number, and header and footer distances.
        /// </summary>
        protected override void iC4iFB(ZenbeMex.Section section, zU9 values)
        {
            // Nothing is changed when the profile gives no paper format value.
            pU9 dv = values[YFP.O(-745995442)];
            if (dv == null)
                return;

            zU1 pageFormat = ResolvePageFormat(dv.B());
            // Returns before any setup when the descriptors cannot be resolved to a page format.
            if (pageFormat == null)
                return;

            double pw = SC3.B(pageFormat.K());
            double ph = SC3.B(pageFormat.I());
            // Both sizes must be present before either is applied, so a format with one side given
            // leaves width and height as they were.
            bool fp = !YJ.M(pw) && !YJ.M(ph);
            ZenbeMex.PageSetup ps = section.PageSetup;

            switch (pageFormat.U())
            {
                // This kind always forces landscape, whatever its measured sizes.
                case iU1.EY: ps.Orientation = ZenbeMex.Orientation.Landscape; break;
                case iU1.XX:
                case iU1.KkcilI:
                    // For these kinds orientation follows the sizes: landscape only when both are
                    // known and width exceeds height, otherwise portrait.
                    ps.Orientation = fp && pw > ph
                        ? ZenbeMex.Orientation.Landscape
                        : ZenbeMex.Orientation.Portrait;
                    break;
            }

            if (fp)
            {
                if (pageFormat.U() == iU1.KkcilI || pageFormat.U() == iU1.XX)
                {
                    ps.PageWidth = pw;
                    ps.PageHeight = ph;
                }
                else
                {
                    // For other kinds the two sizes are applied swapped, so width takes the second
                    // value and height the first.
                    ps.PageWidth = ph;
                    ps.PageHeight = pw;
                }
            }

            string ps2 = values.g(YFP.O(-746479915));
            ps.PageNumberStyle = nUb.S(ps2);

            string sep = values.g(YFP.O(-746479926));
            ps.ChapterPageSeparator = ECW.N(sep);

            double hl = values.m(YFP.O(-746479981));
            // Clamped to 0 through 9 before the cast, so out-of-range levels never reach the page
            // setup.
            ps.HeadingLevelForChapter = (int)YJ.T(hl, 0, 9);

            double sp = values.m(YFP.O(-746480008));
            // A missing start number turns restarting off rather than leaving the previous
            // setting.
            if (YJ.M(sp))
                ps.RestartPageNumbering = false;
            else
            {
                // Clamped to at least 1, so a zero or negative start becomes 1.
                ps.PageStartingNumber = (int)YJ.T(sp, 1, int.MaxValue);
                ps.RestartPageNumbering = true;
            }

            double hd = values.b(YFP.O(-746480035));
            // Distances are clamped to 0 through 1584 points and left unchanged when absent.
            if (!YJ.M(hd))
                ps.HeaderDistance = YJ.T(hd, 0, 1584);

            double fd = values.b(YFP.O(-746480073));
            if (!YJ.M(fd))
                ps.FooterDistance = YJ.T(fd, 0, 1584);
        }

        protected override void iC4iFn(ZenbeMex.Section section)
        {
            JCx paging = SC3.K(this.u().l());
            // Only written when it differs from the current value.
            if (section.m().uK() != paging)
                section.m().gK(paging);

            if (this.u().Y3().M(YFP.O(-745914543), YFP.O(-745827336)))
                section.m().R(true);
        }

        /// <summary>
        /// Resolves a page format from one or two format descriptors.
        /// Returns null when the descriptors cannot be interpreted.
        /// </summary>
        private static zU1 ResolvePageFormat(TUw formats)
        {
            int vc = formats.t();
            switch (vc)
            {
                case 1:
                {
                    VU9 l = formats[0];
                    // A matching descriptor yields the default format regardless of anything else.
                    if (l.@or(VU9.M))
                        return zU1.e();
                    if (l.b4() == EC3.FwXv)
                        return zU1.u((QUX)l);
                    RUX m = l.c4(true);
                    if (m != null) return zU1.O(m);
                    break;
                }
                case 2:
                {
                    VU9 l1 = formats[0];
                    VU9 l2 = formats[1];
                    // Two descriptors combine only when both are of the same kind; a mixed pair
                    // resolves to null.
                    if (l1.b4() == l2.b4())
                    {
                        if (l1.b4() == EC3.gLjB)
                            return zU1.m((RUX)l1, (RUX)l2);
                        if (l1.b4() == EC3.FwXv)
                            return zU1.g((QUX)l1, (QUX)l2);
                    }
                    break;
                }
            }

            return null;
        }
    }
}
