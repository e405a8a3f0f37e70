/*
 * Base binding in which state, cursor, tag and owner all read as null. The three setters throw
 * NotSupportedException, so a subclass must override a getter and its setter together to make a
 * value writable.
 */
using System;

internal class BindingBase
{
	// Methods

	#region Public Constructors

	public BindingBase()
	{
	}

	#endregion

	#region Public methods

	public virtual object GetState()
	{
		return null;
	}

	public virtual void SetState(object value)
	{
		throw new NotSupportedException(StringTable.GetString(1522929087));
	}

	public virtual object GetCursor()
	{
		return null;
	}

	public virtual void SetCursor(object value)
	{
		throw new NotSupportedException(StringTable.GetString(1522929087));
	}

	public virtual object GetTag()
	{
		return null;
	}

	public virtual void SetTag(object value)
	{
		throw new NotSupportedException(StringTable.GetString(1522929087));
	}

	public virtual object GetOwner()
	{
		return null;
	}

	#endregion
}
