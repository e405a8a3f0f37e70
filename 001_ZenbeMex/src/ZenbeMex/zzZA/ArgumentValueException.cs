/*
 * Internal ArgumentException subtype with a parameterless constructor and a message-only
 * constructor.
 */
using System;

namespace ZenbeMex.zzZA
{
	internal sealed class ArgumentValueException : ArgumentException
	{
		internal ArgumentValueException()
		{
		}

		internal ArgumentValueException(string message)
			: base(message)
		{
		}
	}
}
