/*
 * Declares a static string-to-string alias map, a nested wrapper that keeps a wrap context and an
 * initialized flag, and a private enumeration numbering thirteen key-wrap algorithms.
 */
using System.Collections.Generic;

//----------------------------------------------------------------------

internal static class KeyWrapRegistry
{
    private static readonly IDictionary<string, string> aliases;

    //----------------------------------------------------------------------

    private sealed class KeyWrapper : WrapperBase
    {
        private readonly WrapContext context;
        /// <summary>
        /// Starts false; the constructor only stores the context.
        /// </summary>
        private bool initialized;

        //----------------------------------------------------------------------

        public KeyWrapper(WrapContext ctx)
            : base()
        {
            this.context = ctx;
        }

    }

    //----------------------------------------------------------------------

    private enum KeyWrapAlgorithm
    {
        /// <summary>
        /// Explicit values pin each name's number, so reordering the members would not renumber
        /// them.
        /// </summary>
        AESRFC3211WRAP = 0,
        AESWRAP = 1,
        AESWRAPPAD = 2,
        ARIARFC3211WRAP = 3,
        ARIAWRAP = 4,
        ARIAWRAPPAD = 5,
        CAMELLIARFC3211WRAP = 6,
        CAMELLIAWRAP = 7,
        DESRFC3211WRAP = 8,
        DESEDERFC3211WRAP = 9,
        DESEDEWRAP = 10,
        RC2WRAP = 11,
        SEEDWRAP = 12,
    }
}
