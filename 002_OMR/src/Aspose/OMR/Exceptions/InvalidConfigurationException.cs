namespace Aspose.OMR.Exceptions;

/// <summary>
/// Исключение в случае неправильной конфигурации элемента.
/// </summary>
public class InvalidConfigurationException : OMRException
{
	internal InvalidConfigurationException(string message) : base(message) { }
}
