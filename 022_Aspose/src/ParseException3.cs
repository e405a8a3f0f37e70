internal class ParseException3 : System.Exception
{
    /// <summary>
    ///  initializes a new instance of <see cref="ParseException3"/> class.
    /// </summary>
    public ParseException3()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ParseException3" />
    /// class.
    ///  </summary>
    /// <param name="message">The exception message.</param>
    public ParseException3(string message) : base(message)
    {
    }
}
