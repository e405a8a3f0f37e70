namespace Aspose.OMR.Exceptions;

/// <summary>
/// Исключение при некорректной обработке строки множественного выбора.
/// </summary>
public class MultiselectException : OMRException
{
	internal MultiselectException(string message) : base(message) { }

	/// <summary>
	/// Text used when the correct answers in a multiselect string are not separated by '#'.
	/// </summary>
	internal static string DefaultMessage = "Correct answers are not separated with '#'.";
}
