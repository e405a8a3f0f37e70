/*
 * Wraps a stack of uda values: b pushes, c pops the most recent value, and d reports how many
 * remain.
 */
using System.Collections.Generic;

namespace ZenbeMex
{
    sealed class Hda
    {
        private readonly Stack<uda> stack = new Stack<uda>();

        internal void b(uda value)
        {
            this.stack.Push(value);
        }

        internal uda c()
        {
            // Popping an empty Stack throws InvalidOperationException, so an empty stack returns
            // Pda.b() instead and stays empty.
            if (this.stack.Count == 0)
                return Pda.b();

            return this.stack.Pop();
        }

        internal int d()
        {
            return this.stack.Count;
        }
    }
}
