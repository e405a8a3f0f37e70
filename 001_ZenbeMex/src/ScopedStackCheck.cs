/*
 * Checks in debug builds that the state stack ends empty for a render context. The constructor
 * needs a non-null context that is a Clock, and it makes sure a reusable list exists for that
 * clock in a shared dictionary. DrainStack and VerifyStack pop StateStack until ClipState.None.
 * Because of the Conditional attribute, calls to either method are removed from non-DEBUG builds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

internal struct ScopedStackCheck : IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    static readonly object stacksLock = new object();

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    static readonly Dictionary<Clock, List<ClipState>> stacks = new Dictionary<Clock, List<ClipState>>();

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly Clock clock;

    public ScopedStackCheck(IRenderContext s)
    {
        if (s == null)
        {
            throw new ThreadIdException();
        }

        // Casting through object throws InvalidCastException when the context is not a Clock.
        clock = (Clock)(object)s;

        lock (stacksLock)
        {
            // A second check for the same clock keeps its existing list instead of adding a
            // duplicate.
            if (!stacks.ContainsKey(clock))
            {
                stacks.Add(clock, new List<ClipState>());
            }
        }
    }

    /// <summary>
    /// Pops state values until the stack is empty.
    /// </summary>
    [Conditional("DEBUG")]
    internal void DrainStack()
    {
        if (clock.HasState())
        {
            do
            {
            } while (StateStack.Pop() != ClipState.None);
        }
    }

    /// <summary>
    /// Throws when the state stack still holds values.
    /// </summary>
    [Conditional("DEBUG")]
    internal void VerifyStack()
    {
        if (clock.HasState())
        {
            List<ClipState> states;
            lock (stacksLock)
            {
                // Only the dictionary lookup is done under the lock; the list is then cleared and
                // refilled for each check.
                states = stacks[clock];
            }
            states.Clear();
            ClipState state;
            do
            {
                state = StateStack.Pop();
                states.Add(state);
            } while (state != ClipState.None);

            // The None sentinel is always added, so a count of 1 means the stack was already
            // empty. For example, popping A and then None gives 2, which throws with A in the
            // message.
            if (states.Count != 1)
            {
                StringBuilder message = new StringBuilder();
                foreach (ClipState entry in states)
                {
                    if (entry == ClipState.None)
                    {
                        break;
                    }

                    message.Append(entry.ToString());
                    message.Append(StringTable.GetString(1247083913));
                }

                // Removes the last two characters before the exception is thrown.
                message.Remove(message.Length - 2, 2);
                throw new ParserException(message.ToString());
            }
        }
    }

    public void Dispose()
    {
    }
}
