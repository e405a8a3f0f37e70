/*
 * Sends every operation to the handler from EmbeddedResourceLoader.GetHandler, passing the
 * resource stream, a key string and an argument array. Calls that yield a value use bjlw and cast
 * its object result. Calls with no result use bjmc. The static constructor makes one such call,
 * and the instance constructor loads the state and two integers and then registers the new
 * instance.
 */
using System.IO;

[izf]
internal sealed class SessionState2
{
	/// <summary>
	/// GetInstance returns this field without creating anything, so it can return null.
	/// </summary>
	internal static SessionState2 Instance;

	private eum state;

	private string primaryText;

	private string secondaryText;

	private int firstValue;

	private int secondValue;

	static SessionState2()
	{
		EmbeddedResourceLoader.GetHandler().bjmc(EmbeddedResourceLoader.GetResourceStream(), "?URCR5sRe%", null);
	}

	public SessionState2()
	{
		// The fields are filled before Register passes this instance to the handler.
		LoadState(ref state, ref firstValue, ref secondValue);
		Register();
	}

	public static SessionState2 GetInstance()
	{
		return Instance;
	}

	private static void Attach(SessionState2 session)
	{
		EmbeddedResourceLoader.GetHandler().bjmc(EmbeddedResourceLoader.GetResourceStream(), "1dji'5sRe%", new object[] { session });
	}

	internal bool CheckPair(string first, string second)
	{
		// The result is unboxed to bool, so a null or non-bool return throws.
		return (bool)EmbeddedResourceLoader.GetHandler().bjlw(EmbeddedResourceLoader.GetResourceStream(), "kX7p15sRe%", new object[] { this, first, second });
	}

	internal static q LoadDefaultProfile()
	{
		return (q)EmbeddedResourceLoader.GetHandler().bjlw(EmbeddedResourceLoader.GetResourceStream(), "<^]GI5sRdR", null);
	}

	internal static q LoadAlternateProfile()
	{
		return (q)EmbeddedResourceLoader.GetHandler().bjlw(EmbeddedResourceLoader.GetResourceStream(), "bX=rj5sRdR", null);
	}

	internal static void Shutdown()
	{
		EmbeddedResourceLoader.GetHandler().bjmc(EmbeddedResourceLoader.GetResourceStream(), "%7E]U5sRe%", null);
	}

	internal decimal ComputeTotal()
	{
		return (decimal)EmbeddedResourceLoader.GetHandler().bjlw(EmbeddedResourceLoader.GetResourceStream(), "iC$1*5sRdP", new object[] { this });
	}

	internal decimal ComputeAverage()
	{
		return (decimal)EmbeddedResourceLoader.GetHandler().bjlw(EmbeddedResourceLoader.GetResourceStream(), "UI7UA5sRdU", new object[] { this });
	}

	internal void Refresh()
	{
		EmbeddedResourceLoader.GetHandler().bjmc(EmbeddedResourceLoader.GetResourceStream(), "6UXF65sRdq", new object[] { this });
	}

	private static bool Validate(rv item)
	{
		return (bool)EmbeddedResourceLoader.GetHandler().bjlw(EmbeddedResourceLoader.GetResourceStream(), "_*gd_5sRdS", new object[] { item });
	}

	internal string GetDisplayName()
	{
		return (string)EmbeddedResourceLoader.GetHandler().bjlw(EmbeddedResourceLoader.GetResourceStream(), "9ghK@5sRdY", new object[] { this });
	}

	internal NameFlagPair GetDetails()
	{
		return (NameFlagPair)EmbeddedResourceLoader.GetHandler().bjlw(EmbeddedResourceLoader.GetResourceStream(), "hF'k'5sRdZ", new object[] { this });
	}

	private static void LoadState(ref eum loadedState, ref int first, ref int second)
	{
		// The by-ref values are boxed into an array so the handler can replace them. The finally
		// block copies the elements back even if the call throws, and unboxing fails if an element
		// was set to null or to another type.
		object[] array = new object[3] { loadedState, first, second };
		ClientProxy obj = EmbeddedResourceLoader.GetHandler();
		Stream stream = EmbeddedResourceLoader.GetResourceStream();
		try
		{
			obj.bjmc(stream, "WC06G5sRd\\", array);
		}
		finally
		{
			loadedState = (eum)array[0];
			first = (int)array[1];
			second = (int)array[2];
		}
	}

	private void Register()
	{
		EmbeddedResourceLoader.GetHandler().bjmc(EmbeddedResourceLoader.GetResourceStream(), "P!hf05sRdb", new object[] { this });
	}
}
