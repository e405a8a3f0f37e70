/// <summary>
/// Holder for an error code, HTTP status and message. Setters do no validation, so any value may be
/// null or default.
/// </summary>
internal sealed class ErrorInfo
{
    /// <summary>
    /// Backing field for Code.
    /// </summary>
    private string myType;
    private System.Net.HttpStatusCode myStatus;
    private string myDescription;
    public string Code
    {
        get
        {
            // Gets a string containing the error code.
            return myType;
        }
        set
        {
            // Sets the string containing the error code.
            myType = value;
        }
    }
    public System.Net.HttpStatusCode HttpStatusCode
    {
        get
        {
            // Gets the HTTP status code related to the error.
            return myStatus;
        }
        set
        {
            // Sets the HTTP status code related to the error.
            myStatus = value;
        }
    }
    public string Description
    {
        get
        {
            // Get the descriptive error message.
            return myDescription;
        }
        set
        {
            // Sets the descriptive error message.
            myDescription = value;
        }
    }
}
