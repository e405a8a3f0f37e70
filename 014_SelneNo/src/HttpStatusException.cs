/// <summary>
/// Application exception that carries a message and an integer error code. The code defaults to 0
/// and can be set after construction.
/// </summary>
internal sealed class HttpStatusException : System.ApplicationException {
    private int errorCode;

    public HttpStatusException() {
    }

    public HttpStatusException(string a) : base(a) {
    }

    public HttpStatusException(int a, string b) : base(b) {
        errorCode = a;
    }

    public int GetErrorCode() {
        return this.errorCode;
    }

    public void SetErrorCode(int a) {
        this.errorCode = a;
    }
}
