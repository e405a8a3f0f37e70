/*
 * Holds a per-thread current IToggleable, so each thread reads only what it set itself and gets
 * null until then, plus a one-way closed flag kept volatile so Close on one thread is seen by
 * IsClosed on another.
 */
using System;

namespace ZenviNor
{
    internal sealed class AmbientContextHolder : IToggleable
    {
        private volatile bool closed;
        [ThreadStatic] private static IToggleable current;

        public static IToggleable GetCurrent()
        {
            return current;
        }

        public static void SetCurrent(IToggleable buffer)
        {
            current = buffer;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public bool IsClosed()
        {
            return closed;
        }

        public void Close()
        {
            closed = true;
        }
    }
}
