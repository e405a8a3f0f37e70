/*
 * Writes two kinds of items to a log as nested sections that each open and close on the same
 * header string. The public entry points turn an isStart flag into a prefix, skip items whose own
 * check says so unless forced, and pass each sub-part to a private helper that writes its own
 * bracketed section. Most helpers write key/value pairs through the writer from logger.cURiFt(),
 * with keys built from the prefix by hUN.B. Null sub-parts are skipped without writing a header,
 * so no empty sections appear.
 */
namespace ZenbeMex
{
    ///<summary>
    /// Outputs document objects and their properties to the log.
    ///</summary>
    internal static class TUN
    {
        /// <summary>
        /// Outputs information about this document object.
        /// </summary>
        internal static void d(PUu item, bUV logger, bool isStart)
        {
            // isStart picks one of two prefix strings, and force is false, so an item whose e()
            // returns true writes nothing.
            TUN.v(isStart ? YFP.O(-745998043) : YFP.O(-745837186), item, logger, false);
        }

        /// <summary>
        /// Outputs information about this document object.
        /// </summary>
        internal static void v(string prefix, PUu item, bUV logger, bool force)
        {
            if (item == null) return;
            // Both returns come before any header is written, so a skipped item leaves no
            // unmatched open section.
            if (!force && item.e()) return;

            // The header is built before the prefix is replaced below, so it keeps the caller's
            // prefix while the keys written in nested sections use the replacement.
            string header = string.Format(YFP.O(-746338691), prefix);

            if (prefix == YFP.O(-746338705))
                prefix = YFP.O(-745837186);

            // This writer is fetched once and shared with the appearance and flag helpers;
            // WriteFormatting and kUN.d take the logger and fetch their own.
            kUR writer = logger.cURiFt();
            writer.jpiFv(header);
            // The mode from logger.cURiFB() only changes how WriteAppearance formats the u()
            // value.
            WriteAppearance(prefix, item.B(), writer, logger.cURiFB());
            TUN.WriteFlags(prefix, item.m(), writer);
            TUN.WriteFormatting(prefix, item.u(), logger);
            kUN.d(item.DXiFd(), logger);
            // Closing with the same header string keeps the open and close calls paired.
            writer.jpiFc(header);
        }

        private static void WriteFlags(string prefix, wUu value, kUR writer)
        {
            string header = string.Format(YFP.O(-746338735), prefix);

            writer.jpiFv(header);

            writer.O(hUN.B(prefix, YFP.O(-746341123)), fU4.LK(value.O()));
            writer.O(hUN.B(prefix, YFP.O(-745827814)), fU4.fK(value.b()));

            // WriteSettings is shared with WriteAppearance, so both sections nest an identical
            // settings block.
            WriteSettings(prefix, value.n(), writer);

            writer.jpiFc(header);
        }

        private static void WriteFormatting(string prefix, fUu value, bUV logger)
        {
            // Null formatting is skipped entirely, with no header.
            if (value == null) return;

            kUR writer = logger.cURiFt();
            string header = string.Format(YFP.O(-746338740), prefix);
            writer.jpiFv(header);


            xUu part = value.n();
            // Each of the three parts passes its t(), n() and B() values; only this first one goes
            // through KUN.t, while the other two use KUN.n.
            KUN.t(string.Format(YFP.O(-746338753), prefix), part.t(), part.n(), part.B(), writer);

            part = value.B();
            KUN.n(string.Format(YFP.O(-746338776), prefix), part.t(), part.n(), part.B(), writer);

            part = value.b();
            KUN.n(string.Format(YFP.O(-746338785), prefix), part.t(), part.n(), part.B(), writer);


            kUN.d(value.DXiFd(), logger);

            writer.jpiFc(header);
        }

        private static void WriteAppearance(string prefix, HUu value, kUR writer, cCb mode)
        {
            
            // True only when mode equals cCb.NT.
            bool isSpecialMode = mode == cCb.NT;
            string header = string.Format(YFP.O(-746338804), prefix);
            writer.jpiFv(header);

            writer.O(hUN.B(prefix, YFP.O(-746061708)), fU4.AK(value.m()));

            // The value is skipped when YJ.w returns true for it against 180.
            if (!YJ.w(value.B().g(), 180d))
                writer.a(hUN.B(prefix, YFP.O(-746341145)), value.B().O());

            // Likewise skipped when YJ.w returns true against 1.
            if (!YJ.w(value.u(), 1d))
                writer.O(hUN.B(prefix, YFP.O(-746341143)), DU4.O(value.u(), isSpecialMode));

            WriteSettings(prefix, value.e(), writer);

            writer.jpiFc(header);
            
        }

        private static void WriteSettings(string prefix, RUu value, kUR writer)
        {
            if (value == null) return;

            string header = string.Format(YFP.O(-746338307), prefix);

            writer.jpiFv(header);

            writer.a(hUN.B(prefix, YFP.O(-746341179)), value.n().O());
            writer.a(hUN.B(prefix, YFP.O(-746341169)), value.B().O());
            writer.a(hUN.B(prefix, YFP.O(-745970030)), value.b().O());

            writer.jpiFc(header);
        }

        /// <summary>
        /// Outputs information about this document object.
        /// </summary>
        internal static void b(EUu item, bUV logger, bool isStart)
        {
            // Same prefix choice as in d, with force false so A() can suppress output.
            m(isStart ? YFP.O(-745998043) : YFP.O(-745837186), item, logger, false);
        }

        /// <summary>
        /// Outputs information about this document object.
        /// </summary>
        internal static void m(string prefix, EUu item, bUV logger, bool force)
        {
            if (item == null) return;
            if (!force && item.A()) return;

            // The kind depends on whether the prefix is the one b uses when isStart is true; any
            // other prefix, including the alternate, gets the second kind.
            string kind = (prefix == YFP.O(-745998043)) ? YFP.O(-746338333) : YFP.O(-746348563);
            string header = string.Format(YFP.O(-745935001), prefix, kind);

            kUR writer = logger.cURiFt();
            writer.jpiFv(header);

            writer.H(hUN.B(prefix, YFP.O(-746340500)), item.X());
            writer.H(hUN.B(prefix, YFP.O(-746340515)), item.U());

            writer.L(hUN.B(prefix, YFP.O(-746340532)), fU4.aK(item.y()), YFP.O(-745999894));

            writer.H(hUN.B(prefix, YFP.O(-745835810)), item.V());

            // The two positions use separate names, so each gets its own header; a null position
            // is skipped.
            WritePosition(prefix, YFP.O(-746340545), item.g(), writer);
            WritePosition(prefix, YFP.O(-746340564), item.e(), writer);

            // Start and end are both written by rUN.v with the same prefix, so only their headers
            // tell them apart in the log.
            WriteStart(prefix, item.T(), logger);
            WriteEnd(prefix, item.M(), logger);

            // A fixed prefix is passed here, not the caller's.
            kUN.v(YFP.O(-745837186), item.DXiFd(), logger);

            writer.jpiFc(header);
        }

        private static void WriteStart(string prefix, gH value, bUV logger)
        {
            if (value == null) return;

            string header = string.Format(YFP.O(-746338351), prefix);
            // The writer is fetched from the logger for both the open and the close, around rUN.v,
            // which receives the logger itself.
            logger.cURiFt().jpiFv(header);

            rUN.v(prefix, value, logger);

            logger.cURiFt().jpiFc(header);
        }

        private static void WriteEnd(string prefix, gH value, bUV logger)
        {
            if (value == null) return;

            string header = string.Format(YFP.O(-746338360), prefix);
            logger.cURiFt().jpiFv(header);

            rUN.v(prefix, value, logger);

            logger.cURiFt().jpiFc(header);
        }

        private static void WritePosition(string prefix, string name, QUu position, kUR writer)
        {
            if (position == null) return;

            string header = string.Format(YFP.O(-745935001), prefix, name);
            writer.jpiFv(header);

            writer.a(hUN.B(prefix, YFP.O(-745835794)), position.B());
            writer.a(hUN.B(prefix, YFP.O(-745837218)), position.n());
            writer.O(hUN.B(prefix, YFP.O(-746061708)), fU4.wK(position.O()));

            writer.jpiFc(header);
        }
    }
}
