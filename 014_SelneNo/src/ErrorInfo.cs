/// <summary>
/// Holds an error's code string, an HTTP status code and a description as plain settable properties
/// with no validation; the status stays at enum value zero until set.
/// </summary>
internal sealed class ErrorInfo
{
  private string code;

  private System.Net.HttpStatusCode httpStatusCode;

  private string description;

  public string Code
  {
    get
    {
      return this.code;
    }
    set
    {
      this.code = value;
    }
  }

  public System.Net.HttpStatusCode HttpStatusCode
  {
    get
    {
      return this.httpStatusCode;
    }
    set
    {
      this.httpStatusCode = value;
    }
  }

  public string Description
  {
    get
    {
      return this.description;
    }
    set
    {
      this.description = value;
    }
  }
}
