/*
 * Stores an input value and decorator functions, then MUtiFc creates a command of the requested
 * type, wraps it through each decorator in the order added, and runs it on the input. MUtiFd must
 * set a non-null input first, and every method returns this for chaining.
 */
using System;
using System.Collections.Generic;

namespace ZenbeMex
{
    internal sealed class TUt<T> : MUt<T>
    {
        private readonly List<YUt<T>> decorators;
        private T input;

        public TUt()
        {
            decorators = new List<YUt<T>>();
        }

        public MUt<T> MUtiFd(T value)
        {
            this.input = value;
            return this;
        }

        public MUt<T> MUtiFv(YUt<T> decorator)
        {
            decorators.Add(decorator);
            return this;
        }

        public MUt<T> MUtiFc<TCommand>()
            where TCommand : ZUx<T>
        {
            T current = this.input;

            if (current == null)
                throw new ArgumentNullException(YFP.O(-745719116), YFP.O(-745719135));

            ZUx<T> command = (ZUx<T>)Activator.CreateInstance(typeof(TCommand));

            command = this.Decorate(command);

            command.ZUxiFd(this.input);

            return this;
        }

        private ZUx<T> Decorate(ZUx<T> command)
        {
            // Each decorator wraps the previous result, so the last one added ends up outermost.
            decorators.ForEach(decorator => { command = decorator(command); });

            return command;
        }
    }
}
