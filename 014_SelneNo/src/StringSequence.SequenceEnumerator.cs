/*
 * One object acts as both the sequence returned by StringSequence.EnumerateItems and the
 * enumerator over it, with an integer state field tracking its progress. GetEnumerator hands out
 * this same object the first time it is called on the creating thread and a new one otherwise,
 * copying inputSequence and initialArgument into the working fields each time. Dispose releases
 * the values and source enumerators according to state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

internal sealed partial class StringSequence
{
    private sealed partial class SequenceEnumerator : IEnumerable<Node>, IEnumerable, IEnumerator<Node>, IDisposable, IEnumerator
    {
        private int state;
        private Node current;
        private int initialThreadId;
        private IEnumerable<Node> sequence;
        public IEnumerable<Node> inputSequence;
        public StringSequence owner;
        private FlagHolder2 argument;
        public FlagHolder2 initialArgument;
        private IEnumerator<Node> sourceEnumerator;
        private IQueryContext queryContext;
        private List<string>.Enumerator valuesEnumerator;
        private string currentValue;

        /// <summary>
        /// initialThreadId lets GetEnumerator tell whether it is called on the creating thread.
        /// </summary>
        public SequenceEnumerator(int initialState)
        {
            state = initialState;
            initialThreadId = Thread.CurrentThread.ManagedThreadId;
        }

        void IDisposable.Dispose()
        {
            int currentState = state;
            // In states -4 and 1 both enumerators are open, and in -3 only the source one is. The
            // source enumerator is released in finally, so it is disposed even if releasing the
            // values enumerator throws, and state ends at -1.
            if (currentState == -4 || currentState == -3 || currentState == 1)
            {
                try
                {
                    if (currentState == -4 || currentState == 1)
                    {
                        DisposeValuesEnumerator();
                    }
                }
                finally
                {
                    DisposeSourceEnumerator();
                }
            }
        }

        private void DisposeSourceEnumerator()
        {
            state = -1;
            if (sourceEnumerator != null)
            {
                sourceEnumerator.Dispose();
            }
        }

        private void DisposeValuesEnumerator()
        {
            state = -3;
            valuesEnumerator.Dispose();
        }

        Node IEnumerator<Node>.Current
        {
            get
            {
                return current;
            }
        }

        void IEnumerator.Reset()
        {
            throw new NotSupportedException();
        }

        object IEnumerator.Current
        {
            get
            {
                return current;
            }
        }

        IEnumerator<Node> IEnumerable<Node>.GetEnumerator()
        {
            SequenceEnumerator enumerator;
            // Reuse needs state -2, the value EnumerateItems creates the object with. Once state
            // is 0, a second call builds a separate enumerator, so two enumerations never share a
            // position.
            if (state == -2 && initialThreadId == Thread.CurrentThread.ManagedThreadId)
            {
                state = 0;
                enumerator = this;
            }
            else
            {
                enumerator = new SequenceEnumerator(0);
                enumerator.owner = owner;
            }
            enumerator.sequence = inputSequence;
            enumerator.argument = initialArgument;
            return enumerator;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<Node>)this).GetEnumerator();
        }
    }
}
