/*
 * Runs a delegate and swallows only exceptions whose exact type is in a given list, then calls an
 * optional failure callback. The result-returning form returns a caller-chosen default in that
 * case. Two ready-made lists cover I/O-style and argument-style failures.
 */
using System;
using System.IO;
using System.Security;

internal static class ExceptionGuard
{
	internal delegate void VoidOperation();
	internal delegate TResult ResultOperation<out TResult>();
	internal static readonly Type[] IgnoredIoExceptions = new Type[]
	{
		typeof(IOException),
		typeof(UnauthorizedAccessException),
		typeof(SecurityException),
		typeof(NotSupportedException),
		typeof(ArgumentOutOfRangeException)
	};
	internal static readonly Type[] IgnoredArgumentExceptions = new Type[]
	{
		typeof(ArgumentException),
		typeof(TypeInitializationException)
	};
	internal static void TryInvoke(VoidOperation operation, Type[] expectedTypes, VoidOperation onFailure)
	{
		try
		{
			operation();
		}
		catch (Exception exception)
		{
			ExceptionGuard.ThrowUnlessExpected(exception, expectedTypes);
			if (onFailure != null)
			{
				onFailure();
			}
		}
	}
	internal static T TryInvoke<T>(ResultOperation<T> operation, Type[] expectedTypes, VoidOperation onFailure, T defaultValue)
	{
		try
		{
			return operation();
		}
		catch (Exception exception)
		{
			ExceptionGuard.ThrowUnlessExpected(exception, expectedTypes);
			if (onFailure != null)
			{
				onFailure();
			}
			return defaultValue;
		}
	}

	/// <summary>
	/// Matching uses exact type equality, so a FileNotFoundException is rethrown even though it
	/// derives from IOException, and an empty list rethrows everything.
	/// </summary>
	internal static void ThrowUnlessExpected(Exception exception, Type[] expectedTypes)
	{
		bool expected = false;
		Type[] types = expectedTypes;
		for (int i = 0; i < types.Length; i++)
		{
			Type type = types[i];
			expected = (exception.GetType() == type);
			if (expected)
			{
				break;
			}
		}
		if (!expected)
		{
			throw exception;
		}
	}
}
