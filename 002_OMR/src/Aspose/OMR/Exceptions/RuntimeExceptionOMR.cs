/*
 * Concrete OMR exception for runtime failures, such as a generation result with a nonzero error
 * code.
 */
using System;

namespace Aspose.OMR.Exceptions;

/// <summary>
/// Исключение времени выполнения.
/// </summary>
public class RuntimeExceptionOMR : OMRException
{
	internal RuntimeExceptionOMR(string message) : base(message) { }
	internal RuntimeExceptionOMR(string message, Exception exception) : base(message, exception) { }
}
