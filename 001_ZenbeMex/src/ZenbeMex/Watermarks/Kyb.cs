/*
 * Pairs a non-empty text with arguments and a generator picked from the arguments' runtime type,
 * then produces bytes by configuring that generator and running it.
 */
using System;

namespace ZenbeMex.Watermarks
{
    internal sealed class Kyb : Jyb, Iyb
    {
        protected Byb text;
        protected bub args;
        protected Ktb generator;

        public Kyb(Byb text, bub args)
        {
            if (text == null)
                throw new ArgumentNullException(iEb.i(-612683338));
            if (text.b.Length == 0)
                throw new ArgumentException(iEb.i(-612683357), iEb.i(-612683383));
            if (args == null)
                throw new ArgumentNullException(iEb.i(-612683390));
            if (!args.b())
                throw new ArgumentException(iEb.i(-612683265), iEb.i(-612683291));

            // Only hxb and wxb arguments are accepted, mapped to Ltb and Mtb; any other type
            // raises ArgumentException naming that type.
            if (args is hxb)
                this.generator = new Ltb();
            else if (args is wxb)
                this.generator = new Mtb();
            else
                throw new ArgumentException(iEb.i(-612683298) + args.GetType().FullName, iEb.i(-612683461));

            this.text = text;
            this.args = args;
        }

        public Byb Iyb1RIa()
        {
            return this.text;
        }

        public byte[] Jyb1RIa(bub args)
        {
            // The generator gets the constructor's arguments on every call, while the method's own
            // args parameter, which hides the field, goes to the second call.
            this.generator.Ktb1RIa(this.args);
            Hzb result = this.generator.Ktb1RIb(args);
            return gCb.a(result);
        }
    }
}
