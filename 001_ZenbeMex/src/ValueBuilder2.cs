/*
 * Evaluates expression trees into objects as a stateless singleton visitor, carrying the context
 * and flags in a ResolveState. A cached node is resolved in one of two ways: once per expression,
 * under a lock on the expression, with the value stored by czeh; or once per context, under the
 * context's erna() lock, with the value stored in the context's dictionary keyed by the service
 * reference. Each built value is also passed to ermy on its context.
 */
using System;

internal sealed class ValueBuilder2 : IExpressionVisitor<ResolveState, object>
{
	static readonly ValueBuilder2 instance = new ValueBuilder2();
	ValueBuilder2()
	{
	}
	public static ValueBuilder2 GetInstance()
	{
		return instance;
	}

	public object Resolve(ConversionContext2 expression, NodeData context)
	{
		// When ernb() holds, a value already stored on the expression is returned without visiting
		// the tree.
		if (context.ernb())
		{
			object value = expression.czeg();
			if (value != null)
			{
				return value;
			}
		}

		ResolveState state = default(ResolveState);
		state.SetFillPaint(context);
		return this.bxyx(expression, state);
	}

	protected override object BuildValue(ConversionContext2 expression, ResolveState arg)
	{
		return arg.GetFillPaint().ermy(this.bxyy(expression, arg));
	}

	protected override object BuildInvoke(BlockNode2 expression, ResolveState arg)
	{
		object[] args;
		if (expression.eisx().Length == 0)
		{
			args = Array.Empty<object>();
		}
		else
		{
			args = new object[expression.eisx().Length];
			for (int i = 0; i < args.Length; ++i)
			{
				args[i] = this.bxyx(expression.eisx()[i], arg);
			}
		}

		try
		{
			// Argument expressions are evaluated left to right before the delegate runs. An
			// exception that carries an inner exception is replaced by that inner one, which is
			// rethrown with its original stack trace.
			return expression.eisw()(args);
		}
		catch (Exception ex) when (ex.InnerException != null)
		{
			System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
			throw;
		}
	}

	protected override object BuildLocked(ConversionContext2 expression, ResolveState arg)
	{
		// Double-checked: a stored value is read without locking, then checked again inside the
		// lock, so only one thread builds and stores it.
		object value = expression.czeg();
		if (value != null)
		{
			return value;
		}

		NodeData expressionContext = arg.GetFillPaint().ernc().cavb();
		lock (expression)
		{
			value = expression.czeg();
			if (value != null)
			{
				return value;
			}

			ResolveState state = default(ResolveState);
			state.SetFillPaint(expressionContext);
			// The build runs in the context given by ernc().cavb(), with the Root flag added.
			state.SetStrokePaint(arg.GetStrokePaint() | ResolveFlags.Root);
			value = this.bxyy(expression, state);
			expressionContext.ermy(value);
			expression.czeh(value);
			return value;
		}
	}

	protected override object BuildCached(ConversionContext2 expression, ResolveState arg)
	{
		// Contexts where ernb() holds use the per-expression path; all others cache the value per
		// context.
		return arg.GetFillPaint().ernb() ? this.BuildLocked(expression, arg) : this.ResolveScoped(expression, arg, arg.GetFillPaint(), ResolveFlags.Scope);
	}

	object ResolveScoped(ConversionContext2 expression, ResolveState arg, NodeData expressionContext, ResolveFlags flag)
	{
		bool lockTaken = false;
		object sync = expressionContext.erna();
		var dictionary = expressionContext.ermz();
		// The lock is skipped when the flag is already set, which happens when this build is
		// nested inside an outer ResolveScoped call that added the flag to the state.
		if ((arg.GetStrokePaint() & flag) == 0)
		{
			System.Threading.Monitor.Enter(sync, ref lockTaken);
		}

		try
		{
			var key = expression.czef();
			object value;
			if (dictionary.TryGetValue(key.GetServiceRef(), out value))
			{
				return value;
			}

			ResolveState state = default(ResolveState);
			state.SetFillPaint(expressionContext);
			state.SetStrokePaint(arg.GetStrokePaint() | flag);
			value = this.bxyy(expression, state);
			expressionContext.ermy(value);
			dictionary.Add(key.GetServiceRef(), value);
			return value;
		}
		finally
		{
			if (lockTaken)
			{
				System.Threading.Monitor.Exit(sync);
			}
		}
	}

	protected override object BuildConstant(ConstantExpression2 expression, ResolveState arg)
	{
		return expression.GetValue();
	}

	protected override object BuildContext(ContextNode expression, ResolveState arg)
	{
		return arg.GetFillPaint();
	}

	protected override object BuildArray(ArrayNode2 expression, ResolveState arg)
	{
		// Elements are evaluated in order into an array of element type dart(); zero elements give
		// an empty array.
		Array arr = Array.CreateInstance(expression.dart(), expression.daru().Length);
		for (int i = 0; i < expression.daru().Length; i++)
		{
			object val = this.bxyx(expression.daru()[i], arg);
			arr.SetValue(val, i);
		}

		return arr;
	}

	protected override object BuildService(DelegateRequest expression, ResolveState arg)
	{
		// Invokes the delegate with the current context.
		return expression.cgzy().Invoke(arg.GetFillPaint());
	}
}
