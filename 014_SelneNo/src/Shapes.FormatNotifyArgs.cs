/*
 * Event arguments carrying one ValueObjectBase in a public, writable field.
 */
using System;

internal sealed class ChangeArgs : EventArgs
{
	public ValueObjectBase Data;

	public ChangeArgs(ValueObjectBase data)
	{
		Data = data;
	}
}
