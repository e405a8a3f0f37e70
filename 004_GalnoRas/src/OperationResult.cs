/*
 * Models an outcome as an optional error message, where a null message means success and any other
 * text is the failure reason. Equality, hashing and ToString depend on that message alone. An
 * implicit bool conversion lets a caller test a result directly in an if.
 */
using System;
using System.Diagnostics;

internal struct OperationResult : IEquatable<OperationResult>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string errorMessage;

	public OperationResult(string message)
	{
		if (message == null)
		{
			errorMessage = null;
			return;
		}
		// Empty or whitespace-only text such as "" or "  " throws, so only null or real text is
		// ever stored.
		if (string.IsNullOrWhiteSpace(message))
		{
			throw new ArgumentException("Message cannot be empty or whitespaced", "message");
		}
		errorMessage = message;
	}

	/// <summary>
	/// A default(OperationResult) also holds a null message, so it compares equal to Success.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly OperationResult Success = new OperationResult(null);

	public bool IsSuccess()
	{
		return errorMessage == null;
	}

	public string GetMessage()
	{
		return errorMessage;
	}

	public override string ToString()
	{
		return GetMessage() ?? "success";
	}

	public bool Equals(OperationResult other)
	{
		// string.Equals compares ordinally, so "Error" and "error" are different results, and two
		// nulls are equal.
		return string.Equals(errorMessage, other.errorMessage);
	}

	public override bool Equals(object obj)
	{
		if (!(obj is OperationResult))
		{
			return false;
		}
		return Equals((OperationResult)obj);
	}

	public override int GetHashCode()
	{
		if (errorMessage == null)
		{
			return 0;
		}
		return errorMessage.GetHashCode();
	}

	public static bool operator ==(OperationResult left, OperationResult right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(OperationResult left, OperationResult right)
	{
		return !left.Equals(right);
	}

	/// <summary>
	/// The result converts to true only on success, so if (result) takes the success branch.
	/// </summary>
	public static implicit operator bool(OperationResult result)
	{
		return result.IsSuccess();
	}
}
