/*
 * Describes an imported symbol whose source is a sequence: it holds an accepted element type and
 * the symbol types of its arguments, and always reports FCL.IEnumerable as its kind.
 */
using System;
using System.Collections.Generic;

namespace ZenbeMex
{
    internal sealed class EnumerableImportedSymbolType:rCL
    {
        public EnumerableImportedSymbolType(kCL destOutput, Type acceptableSourceType, rCL[] argImportedSymbolTypes)
            : base(destOutput)
        {
            abvo = FCL.IEnumerable;
            abvm = acceptableSourceType;
            abvn = argImportedSymbolTypes;
        }

        internal Type GetSourceType()
        {
            return abvm;
        }

        internal rCL[] GetArgumentSymbolTypes()
        {
            return abvn;
        }

        /// <summary>
        /// For a source type of int this yields IEnumerable&lt;int&gt;, while t yields int[].
        /// </summary>
        public override Type m => typeof(IEnumerable<>).MakeGenericType(this.GetSourceType());

        public override Type t => this.GetSourceType().MakeArrayType();

        [System.Runtime.CompilerServices.SpecialName]
        public override FCL rCLiFc()
        {
            return abvo;
        }
    }
}
