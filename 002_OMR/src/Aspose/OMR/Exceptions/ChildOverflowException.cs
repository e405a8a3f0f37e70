namespace Aspose.OMR.Exceptions;

/// <summary>
/// Исключение: элемент, входящий в целевой элемент, содержит ячейки за его пределами.
/// </summary>
public class ChildOverflowException : OMRException
{
	/// <summary>
	/// Internal constructor: only this library raises it, while callers can catch it by type.
	/// </summary>
	internal ChildOverflowException(string message) : base(message)
	{
	}
}
