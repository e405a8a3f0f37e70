/*
 * Pairs a resource type name with an optional exception raised for it.
 */
using System;

internal sealed class ResourceErrorInfo : INamed2
{
	internal ResourceErrorInfo(string resourceType, Exception exception)
	{
		// A type name that TextFlow.IsNullOrEmpty flags is rejected with ArgumentException; the
		// exception argument may be null.
		bool flag = TextFlow.IsNullOrEmpty(resourceType);
		if (flag)
		{
			throw new ArgumentException(string.Format(StringTable.Lookup(678475355), StringTable.Lookup(678607527)), StringTable.Lookup(678607597));
		}
		this.resourceType = resourceType;
		this.exception = exception;
	}

	public string GetDisplayName()
	{
		return this.resourceType;
	}

	public Exception GetInnerError()
	{
		return this.exception;
	}

	public override string ToString()
	{
		bool flag = this.GetInnerError() != null;
		if (flag)
		{
			// With an exception, the text formats its type name, message and the resource type
			// into a table template; without one it is only the resource type.
			return string.Format(StringTable.Lookup(678607610), this.GetInnerError().GetType().Name, this.GetInnerError().Message, this.GetDisplayName());
		}
		return this.GetDisplayName();
	}

	private readonly string resourceType;

	private readonly Exception exception;
}
