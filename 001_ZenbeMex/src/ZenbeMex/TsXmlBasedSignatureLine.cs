/*
 * Extends yUw so that cUAiFt returns a rebuilt zU9. The base result is wrapped in an lU9, up to
 * three key-based entries are added, and lU9.I() produces the return value. A null base result
 * passes straight through.
 */
namespace ZenbeMex
{
    internal abstract class TsXmlBasedSignatureLine : yUw
    {
        protected TsXmlBasedSignatureLine(string d, string v, string c, string t) : base(d, v, c, t)
        {
        }

        internal override zU9 cUAiFt(PC3 part, bool v, bool c)
        {
            zU9 setupInfo = base.cUAiFt(part, v, c);
            if (setupInfo == null)
                return null;

            lU9 lineValues = new lU9(setupInfo);
            this.DecriptSignatureLineValues(lineValues, setupInfo);

            return lineValues.I();
        }

        private void DecriptSignatureLineValues(lU9 values, zU9 setupInfo)
        {
            // The keys come from b(), B() and m(), in that order.
            ParseSignatureLineValue(values, setupInfo, this.b());
            ParseSignatureLineValue(values, setupInfo, this.B());
            ParseSignatureLineValue(values, setupInfo, this.m());
        }

        private static void ParseSignatureLineValue(lU9 values, zU9 setupInfo, string key)
        {
            // A missing entry adds nothing. Otherwise the added cC3 is named key plus a fixed
            // suffix.
            pU9 sigValue = setupInfo[key];
            if (sigValue != null)
                values.t(new cC3(key + YFP.O(-746427663), sigValue.B(), false));
        }
    }
}
