/*
 * Builds display text for this jFp subclass: ToString picks one of three YFP.O format strings,
 * depending on whether g() is empty and whether b() is zero, and every form starts with the
 * DFLiFt() text.
 */
using System;

namespace ZenbeMex
{
    internal sealed class AFp : jFp
    {
        public AFp() : base()
        {
            O(1);
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        public override string ToString()
        {
            // An empty or null g() short-circuits to the form that shows only the DFLiFt() text.
            if (string.IsNullOrEmpty(g()))
                return string.Format(YFP.O(-744946593), DFLiFt());

            if (b() == 0)
                return string.Format(YFP.O(-744946256),
                    DFLiFt(), g(), Environment.NewLine, Convert.ToInt32(m()));

            return string.Format(YFP.O(-744946404),
                DFLiFt(), g(), Environment.NewLine, Convert.ToInt32(b()), Environment.NewLine, Convert.ToInt32(m()));
        }

        public override string DFLiFt()
        {
            return YFP.O(-744945006);
        }
    }
}
