/// <summary>
/// Adds nothing to ProcessingException2 beyond the three standard exception constructors.
/// </summary>
internal sealed class ParseException2 : ProcessingException2
{

		public ParseException2()
		{
		}

		public ParseException2(string message) : base(message) {}

		public ParseException2(string message, System.Exception innerException) : base(message, innerException) {}
}
