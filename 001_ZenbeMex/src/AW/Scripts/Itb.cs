/*
 * Wraps a fixed Xjb so that it can be returned through vsb.
 */
using System.Collections;
using ZenbeMex.Fields;

namespace AW.Scripts
{
    internal sealed class Itb : vsb
    {
        private readonly Xjb mBodyMethod;

        public Itb(Xjb bodyMethod)
        {
            mBodyMethod = bodyMethod;
        }

        /// <summary>
        /// The variables are ignored, so every call returns the same Xjb.
        /// </summary>
        public Xjb vsb1RIa(IDictionary variables)
        {
            return mBodyMethod;
        }
    }
}
