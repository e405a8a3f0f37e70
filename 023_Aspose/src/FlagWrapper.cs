/*
 * A sealed BaselineEncoder whose only constructor passes a boolean to the base.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime;

    internal sealed class FlagWrapper : BaselineEncoder
    {
        public FlagWrapper(bool value) : base(value) 
        {
        }
    }
