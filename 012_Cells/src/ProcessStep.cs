/// <summary>
/// Base for checked steps: Validate returns true only when HasWork and IsComplete both hold, false
/// without work, and throws a FormulaException through Abort when work is incomplete.
/// </summary>
internal abstract class ProcessStep
{
	public abstract bool HasWork();

	public virtual bool IsComplete()
	{
		return false;
	}

	internal virtual ProcessStep Normalize()
	{
		return this;
	}

	internal virtual bool Validate()
	{
		if (HasWork())
		{
			if (IsComplete())
			{
				return true;
			}
			Abort();
		}
		return false;
	}

	internal virtual bool ValidateAt(int index)
	{
		return Validate();
	}

	internal void Abort()
	{
		throw new FormulaException(ErrorKind.Interrupted, StringPool.Lookup(-187751455));
	}
}
