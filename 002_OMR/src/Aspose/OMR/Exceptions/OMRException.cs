/*
 * Abstract base for the library's exceptions, built from a message and optionally an inner
 * exception.
 */
using System;

namespace Aspose.OMR.Exceptions;

/// <summary>
/// Базовый класс исключений.
/// </summary>
public abstract class OMRException : Exception
{
	internal OMRException(string message) : base(message) { }

	internal OMRException(string message, Exception exception) : base(message, exception) { }
}
