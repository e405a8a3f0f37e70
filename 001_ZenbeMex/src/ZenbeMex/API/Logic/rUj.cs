/*
 * Builds a fluent pipeline: a target and decorators are registered, then each requested command
 * type is created, wrapped by the decorators in registration order and handed the target via
 * mUxiFd.
 */
using System;
using System.Collections.Generic;

namespace ZenbeMex.API.Logic
{
	internal sealed class rUj<T> : AUj<T>
	{
		private readonly List<sUj<T>> decorators;

		private T target;

		public rUj()
		{
			decorators = new List<sUj<T>>();
		}

		public AUj<T> AUjiFd(T d)
		{
			this.target = d;
			return this;
		}

		public AUj<T> AUjiFv(sUj<T> d)
		{
			decorators.Add(d);
			return this;
		}

		public AUj<T> AUjiFc<TCommand>() where TCommand : mUx<T>
		{
			T current = this.target;
			// A target must be set with AUjiFd first; otherwise this throws.
			if ((object)current == null)
			{
				throw new ArgumentNullException(MFc.O(-271241200), MFc.O(-271240987));
			}
			mUx<T> command = (mUx<T>)Activator.CreateInstance(typeof(TCommand));
			command = ApplyDecorators(command);
			command.mUxiFd(this.target);
			return this;
		}

		private mUx<T> ApplyDecorators(mUx<T> command)
		{
			DecoratorChain chain;
			chain = new DecoratorChain
			{
				Command = command
			};
			// Each decorator wraps the previous result, so the first one added ends up innermost.
			decorators.ForEach(chain.Apply);
			return chain.Command;
		}

		private sealed class DecoratorChain
		{
			public mUx<T> Command;

			internal void Apply(sUj<T> decorator)
			{
				Command = decorator.Invoke(Command);
			}
		}
	}
}
