/*
 * Assertion and trace hooks with empty bodies. Each is marked Conditional("DEBUG_ASSERT"), so a
 * caller compiled without that symbol drops the call and the evaluation of its arguments. Even
 * with the symbol defined, the hooks do nothing.
 */
using System.Diagnostics;
using ZenbeMex.Tables;

internal static class DebugAssert {
	[Conditional("DEBUG_ASSERT")]
	internal static void Assert(string message)
	{
	}

	[Conditional("DEBUG_ASSERT")]
	internal static void Assert(string message, RowMeasureInput input)
	{
	}

	[Conditional("DEBUG_ASSERT")]
	internal static void Assert(aie value)
	{
	}

	[Conditional("DEBUG_ASSERT")]
	internal static void Assert(string message, string detail)
	{
	}

	[Conditional("DEBUG_ASSERT")]
	internal static void Assert(Table table)
	{
	}

	[Conditional("DEBUG_ASSERT")]
	internal static void Assert(Table table, LinearIndexSet indices)
	{
	}

	[Conditional("DEBUG_ASSERT")]
	internal static void Assert(string message, int[] values)
	{
	}

	[Conditional("DEBUG_ASSERT")]
	internal static void Trace(string message, int[] values)
	{
	}
}
