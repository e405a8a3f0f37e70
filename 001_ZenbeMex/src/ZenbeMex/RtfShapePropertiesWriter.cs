/*
 * Writes a shape's property group: Write picks a name string from the shape's kind and hands it,
 * with the group from shape.BHiFn(), to WriteGroup. WriteGroup brackets four entries, in a fixed
 * order, between jpiFv and jpiFc calls on one formatted name. Each entry writer repeats that
 * bracketing with its own label, writes one value under a shared key, then passes a nested value
 * to rUN.d.
 */
using System;

namespace ZenbeMex
{
    internal static class RtfShapePropertiesWriter
    {
        internal static void Write(hU4 shape, tUR writer)
        {
            string name;
            switch (shape.D1iFY())
            {
                // Plain and group shapes share one name; any kind other than these three cases
                // throws.
                case EU4.Shape:
                case EU4.GroupShape:
                    name = YFP.O(-745837186);
                    break;
                case EU4.WordprocessingShape:
                    name = YFP.O(-745847383);
                    break;
                case EU4.Picture:
                    name = YFP.O(-746060266);
                    break;
                default:
                    throw new ArgumentException(YFP.O(-746331393));
            }

            WriteGroup(name, shape.BHiFn(), writer);
        }

        internal static void WriteGroup(string name, OUE group, tUR writer)
        {
            // A null group, or one where K() is true, writes nothing, not even the bracketing
            // calls.
            if (group == null || group.K())
            {
                return;
            }

            VCk output = writer.a3();
            // The same formatted string opens and closes the group, so the two calls stay matched.
            string groupName = string.Format(YFP.O(-746331157), name);
            output.jpiFv(groupName);
            WriteFirstEntry(group.M(), writer);
            WriteSecondEntry(group.g(), writer);
            WriteThirdEntry(group.O(), writer);
            WriteFourthEntry(group.N(), writer);
            output.jpiFc(groupName);
        }

        private static void WriteFourthEntry(w6 entry, tUR writer)
        {
            VCk output = writer.a3();
            output.jpiFv(YFP.O(-746331173));
            output.r(YFP.O(-746348660), fU4.jK(entry.v()), 0);
            // The cast makes this call resolve v() as declared on H6, which can differ from the
            // v() called on w6 one line above.
            rUN.d(((H6)entry).v(), writer);
            output.jpiFc(YFP.O(-746331173));
        }

        private static void WriteSecondEntry(BUE entry, tUR writer)
        {
            VCk output = writer.a3();
            output.jpiFv(YFP.O(-746331189));
            output.r(YFP.O(-746348660), entry.B(), 0);
            rUN.d(entry.v(), writer);
            output.jpiFc(YFP.O(-746331189));
        }

        private static void WriteFirstEntry(mUE entry, tUR writer)
        {
            VCk output = writer.a3();
            output.jpiFv(YFP.O(-746331205));
            output.r(YFP.O(-746348660), entry.c(), 0);
            rUN.d(entry.v(), writer);
            output.jpiFc(YFP.O(-746331205));
        }

        private static void WriteThirdEntry(MH entry, tUR writer)
        {
            VCk output = writer.a3();
            output.jpiFv(YFP.O(-746331223));
            output.r(YFP.O(-746348660), entry.v(), 0);
            rUN.d(((H6)entry).v(), writer);
            output.jpiFc(YFP.O(-746331223));
        }
    }
}
