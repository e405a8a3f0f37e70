/*
 * Runs as a per-cell test over a value buffer, recalculating formula cells tied to one selection
 * state. It reports a match only for the formula at the state's origin. Each formula is parsed
 * with the context's reader to find a single area token. The state looked up for that area must be
 * the same instance as this task's state. CodedException failures are absorbed within retry
 * limits; past those limits, the exception is rethrown after the state is deactivated.
 */
using System;
using System.Text;

internal sealed class RecalcTask : IMatchTest
{
	private readonly EvalContext context;

	private readonly BinaryReader2 reader;

	private readonly SelectionState2 state;

	private readonly int originX;

	private readonly int originY;

	/// <summary>
	/// failureCount counts consecutive failures and is reset after each success. attemptCount and
	/// retryCount accumulate for the task's lifetime.
	/// </summary>
	private int failureCount;

	private int attemptCount;

	private int retryCount;

	internal RecalcTask(EvalContext context, SelectionState2 state)
	{
		this.context = context;
		reader = context.akqo();
		this.state = state;
		originX = state.OriginX;
		originY = state.OriginY;
	}

	internal void ReleaseScope()
	{
		state.Deactivate();
	}

	public bool Matches(ValueBuffer buffer, int index)
	{
		if (buffer.GetHandle(index) != ValueKind11.Formula)
		{
			state.bdye--;
			return false;
		}
		FormulaCell2 formula = (FormulaCell2)buffer.GetItem(index);
		if (formula.auqs() == 2 || formula.auqt())
		{
			state.bdye--;
			return false;
		}
		// The origin formula matches at once, with no evaluation and no decrement of bdye.
		if (formula.auqm == originX && formula.auqn == originY)
		{
			return true;
		}
		reader.rqh(formula.auqj, 0, -1);
		if (!reader.btxy())
		{
			state.bdye--;
			formula.auqp(2);
			return false;
		}
		if (reader.btya() != 1)
		{
			state.bdye--;
			return false;
		}
		AreaToken area = reader.rqq();
		if (context.akqh.yvj(CellEditor.tom(context.akqf, area.brjj(), area.brjk())) != state)
		{
			state.bdye--;
			return false;
		}
		// This path returns without decrementing bdye, unlike the other rejection paths.
		if (formula.auqs() != 0)
		{
			return false;
		}
		context.aisw(formula);
		context.akqd = state.bdyd;
		state.SetPosition(context);
		Exception error = null;
		try
		{
			attemptCount++;
			if (context.akqh.yuq.caqs.aoeh())
			{
				StringBuilder log = context.akqp(formula);
				log.Append(StringPool.Lookup(-187800121));
				context.akqj(log.ToString());
				if (context.akqh.yuj)
				{
					formula.auqp(state.Canvas, context);
					log.Append(StringPool.Lookup(-187794833));
					context.akqj(log.ToString());
				}
				else if (context.akqh.yuq.caqs.aodx != null)
				{
					formula.auqp(state.Canvas, context);
					formula.auqp(context, log);
				}
				else
				{
					formula.auqp(state.Canvas, context);
					formula.auqp(context, formula.auqk, formula.auql, log);
				}
			}
			else
			{
				formula.auqp(state.Canvas, context);
			}
			failureCount = 0;
		}
		catch (CodedException ex)
		{
			formula.auqp(0);
			// Up to four consecutive failures are absorbed, and the fifth is rethrown. Once
			// retryCount exceeds 4, another retry also needs retryCount * 4 <= attemptCount; for
			// example, 5 retries need at least 20 attempts.
			if (failureCount <= 3 && (retryCount <= 4 || retryCount << 2 <= attemptCount))
			{
				failureCount++;
				retryCount++;
			}
			else
			{
				error = ex;
			}
		}
		finally
		{
			// Deactivation runs in finally, so the state is released before any stored exception
			// is rethrown.
			state.Deactivate();
		}
		if (error != null)
		{
			throw error;
		}
		// Returns false even after evaluating, so the scan goes on over the remaining cells.
		state.bdye--;
		return false;
	}
}
