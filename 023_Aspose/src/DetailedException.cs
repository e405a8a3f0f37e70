using System;

/// <summary>
/// Исключение, которое может содержать код ошибки.
/// </summary>
/// <remarks>
/// Экземпляр класса <see cref="DetailedException"/> содержить описывающее сообщение и
/// (необязательно) ссылку на внутреннее исключение.
/// </remarks>
internal sealed class DetailedException : BaseDetailException
{
    /// <summary>
    /// Код ошибки.
    /// </summary>
    private readonly ErrorCode2 errorCode;


    /// <summary>
    /// Инициализирует новый экземпляр класса <see cref="DetailedException"/>.
    /// </summary>
    /// <param name="message">Помещаемое в исключение внутреннее описание.</param>
    public DetailedException(string message) : base(message)
    {
    }


    /// <summary>
    /// Initializes a new instance of the <see cref="DetailedException"/> class.
    /// </summary>
    /// <param name="message">The readable error message.</param>
    /// <param name="innerException">The inner exception.</param>
    /// <remarks>
    /// To get a readable message, use the <see cref="System.Exception.Message"/> property. To get the inner
    /// exception, use <see cref="System.Exception.InnerException"/> property.
    /// </remarks>
    public DetailedException(string message, System.Exception innerException) : base(message, innerException)
    {
    }


    /// <summary>
    /// Инициализирует новый экземпляр класса <see cref="DetailedException"/>.
    /// </summary>
    /// <param name="message">Помещаемое в исключение внутреннее описание.</param>
    /// <param name="error">Код ошибки.</param>
    public DetailedException(string message, ErrorCode2 error) : base(message)
    {
        this.errorCode = error;
    }

    /// <summary>
    /// Инициализирует экземпляр класса <see cref="DetailedException"/>.
    /// </summary>
    /// <param name="error">Код ошибки.</param>
    public DetailedException(ErrorCode2 error) : base(error.ToString())
    {
        errorCode = error;
    }

    /// <summary>
    /// Получение кода ошибки.
    /// </summary>
    /// <returns>Код ошибки.</returns>
    public ErrorCode2 GetErrorCode()
    {
        return this.errorCode;
    }
}
