/*
 * Reads a List<TElement> one element at a time, using the converter from the given element type
 * info, in a way that can stop and resume. Progress lives in state.d: m holds the list being built
 * and v the stage. A call that returns false because input ran short can therefore be repeated
 * with the same state and carries on where it stopped.
 */
using System;
using System.Collections.Generic;

#nullable enable

namespace ns_gma
{
    internal sealed class nFU<TElement> : HFV<System.Collections.Generic.List<TElement>>
    {
        #region Constructors

        public nFU(rFI<TElement> elementTypeInfo)
        {
            S(true);
            _elementTypeInfo = elementTypeInfo;
        }

        #endregion

        #region Methods

        private protected sealed override sFN QFViFV()
        {
            return sFN.Enumerable;
        }

        internal override System.Type QFViFM()
        {
            return typeof(TElement);
        }

        internal override bool aFViFO(ref DFI reader, Type typeToConvert, GFN options, [HFG] ref jFV state, out List<TElement>? value)
        {
            aFV<TElement> elementConverter = _elementTypeInfo.d;
            state.d.d = ((pFI) _elementTypeInfo).T;
            List<TElement>? list = (System.Collections.Generic.List<TElement>?) state.d.m;
            while (true)
            {
                bool endOfArray;

                // A resumed call whose v already reached ReadElements skips kFN.O and goes
                // straight back into the element converter.
                if (state.d.v < PFI.ReadElements)
                {
                    // False without endOfArray means input ran out, and the caller must call again
                    // later. At the end of the array the result is whatever list exists, or an
                    // empty list if no element was added.
                    if (!kFN.O(ref reader, elementConverter.s(), out endOfArray))
                    {
                        if (endOfArray)
                        {
                            value = list ?? new System.Collections.Generic.List<TElement>();
                            return true;
                        }

                        value = default;
                        return false;
                    }

                    state.d.v = PFI.ReadElements;
                }

                // If the element converter stops partway, the list stays in state.d.m, so the next
                // call appends to it.
                if (!elementConverter.N(ref reader, typeof(TElement), options, ref state, out TElement element, out bool isPopulated))
                {
                    value = default;
                    return false;
                }

                // The list is made only when the first element arrives and is saved in state.d.m
                // at once, so a resumed call finds the same list.
                if (list == null)
                {
                    state.d.m = (list = new System.Collections.Generic.List<TElement>());
                }

                list.Add(element);
                state.d.s();
            }
        }

        #endregion

        #region Fields

        private readonly rFI<TElement> _elementTypeInfo;

        #endregion
    }
}
