/*
 * Maps an element's name to a numeric scale factor, and a reports whether Fs.j returns false for
 * that factor. Level names pick from a six-entry table, either directly or by counting matching
 * ancestors. Four context names yield 0 when nested inside another element with one of those
 * names. A fixed group of names yields 1, and names that match nothing fall through to 0.
 */
using ZenbeMex.Internal;
using ZenbeMex.Shaping.Internal;

namespace ZenbeMex.Shaping.Algorithm
{
    static class iNa
    {
        internal static bool a(yOa element)
        {
            return !ZenbeMex.Internal.Fs.j(b(element));
        }

        internal static double b(yOa element)
        {
            string name = element.xOa1RIj();

            // The first matching name decides the result, so the order of checks matters only if
            // two iEb.i calls yield the same string.
            if (name == iEb.i(-612481924))
                return CountedLevelScale(element);

            if (name == iEb.i(-612481929))
                return LevelScale(1);

            if (name == iEb.i(-612481938))
                return LevelScale(2);

            if (name == iEb.i(-612481959))
                return LevelScale(3);

            if (name == iEb.i(-612481968))
                return LevelScale(4);

            if (name == iEb.i(-612481973))
                return LevelScale(5);

            if (name == iEb.i(-612478892) ||
                name == iEb.i(-612478883) ||
                name == iEb.i(-612992959) ||
                name == iEb.i(-612475629))
                return ContextScale(element);

            if (name == iEb.i(-612480300) ||
                name == iEb.i(-612898654) ||
                name == iEb.i(-612475108) ||
                name == iEb.i(-612482127) ||
                name == iEb.i(-612478906) ||
                name == iEb.i(-612475090) ||
                name == iEb.i(-612475114))
                return 1;

            if (name == iEb.i(-612983770))
                return element.xOa1RIm() == false ? 1 : 0;

            if (name == iEb.i(-612945435))
                return 0.5;

            return 0;
        }

        private static double CountedLevelScale(yOa element)
        {
            int num = 0;
            // Walks up the parent chain, counting at most five ancestors that have one of four
            // names, and the cap keeps the index inside the table. Example: two such ancestors
            // give index 2, which is a scale of 1.
            for (xOa parent = element.xOa1RIa(); parent != null && num < 5; parent = parent.xOa1RIa())
            {
                if (parent.xOa1RIj() == iEb.i(-612480338) ||
                    parent.xOa1RIj() == iEb.i(-612480356) ||
                    parent.xOa1RIj() == iEb.i(-612480397) ||
                    parent.xOa1RIj() == iEb.i(-612983867))
                    num++;
            }

            return LevelScale(num);
        }

        private static double LevelScale(int num)
        {
            double[] numArray = new double [6]
            {
              0.67,
              0.83,
              1,
              1.33,
              1.67,
              2.33
            };
            // An index outside 0..5 falls back to 1 instead of throwing.
            return num < 0 || num >= numArray.Length ? 1 : numArray[num];
        }

        private static double ContextScale(yOa element)
        {
            bool flag = false;
            // Stops at the first matching ancestor. Reaching the root without a match leaves the
            // flag false and the scale at 1.
            for (xOa parent = element.xOa1RIa(); parent != null && !flag; parent = parent.xOa1RIa())
            {
                string str = parent.xOa1RIj();
                if (str == iEb.i(-612478892) ||
                    str == iEb.i(-612478883) ||
                    str == iEb.i(-612992959) ||
                    str == iEb.i(-612475629))
                    flag = true;
            }

            return flag ? 0 : 1;
        }
    }
}
