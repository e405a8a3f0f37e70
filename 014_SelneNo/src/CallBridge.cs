/// <summary>
/// Passes one string to a resource invoker and casts the result to int.
/// </summary>
[Api]
internal static class CallBridge
{
	[Api]
	public static int InvokeForInt(string a)
	{
		return (int)Resources.GetInvoker().Invoke(Resources.OpenResource(), "I5<];1,CV1", new object[]
		{
		   a
		});
	}
}
