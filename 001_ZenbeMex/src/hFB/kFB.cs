/*
 * Checks a MAC over a byte array. Subclasses supply an EFk and an expected key type. lFBiFv
 * rejects a key whose type does not match, sets up an FFJ with false and the inherited v, feeds it
 * the bytes and returns MFuiFb's result for input.t().
 */
using System;
using MGU;

namespace hFB
{
    abstract class kFB : xFB
    {
        protected abstract EFk kFBiFd();
        protected abstract short kFBiFv();

        protected kFB(AFB context, oFf parameters)
            : base(context, parameters)
        {
        }

        public override bool lFBiFv(IFn input, byte[] bytes)
        {
            sFj key = input.c();
            if (key != null && key.X() != kFBiFv())
                throw new InvalidOperationException("MAC key must have a key type of " + key);

            MFu mac = new FFJ(kFBiFd(), new PFc());
            mac.MFuiFv(false, this.v);
            // With a null key only the 20 bytes from offset 16 are fed, otherwise the whole array.
            if (key == null)
            {
                mac.MFuiFt(bytes, 16, 20);
            }
            else
            {
                mac.MFuiFt(bytes, 0, bytes.Length);
            }

            return mac.MFuiFb(input.t());
        }
    }
}
