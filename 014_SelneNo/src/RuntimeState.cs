/*
 * Holds process-wide settings in static fields with plain getters and setters. The first field is
 * an exception: it is ThreadStatic, so each thread sees its own value, starting at zero. The type
 * initializer runs the shared script engine over the resource stream once, and Initialize runs the
 * same call again on demand. ReadSetting evaluates an expression against that stream and casts the
 * result to int.
 */
using System;

internal sealed class RuntimeState
{
	[ThreadStatic]
	private static int _recursionNestingLevel;
	private static int _maxRecursionNestingLevel;
	private static bool _maxRecursionNestingLevelInitialized;
	private static bool _useSerializationWithoutOuterTagForXmlAttributeRoundtrip;

	static RuntimeState()
	{
		ScriptResourceLoader.GetSharedEngine().Execute(ScriptResourceLoader.GetResourceStream(), "", null);
	}

	public RuntimeState()
	{
	}

	internal static void Initialize()
	{
		ScriptResourceLoader.GetSharedEngine().Execute(ScriptResourceLoader.GetResourceStream(), "", null);
	}

	internal static int ReadSetting()
	{
		return (int)ScriptResourceLoader.GetSharedEngine().Evaluate(ScriptResourceLoader.GetResourceStream(), "EPoZ2`5T`E", null);
	}

	internal static int GetThreadCount()
	{
		return _recursionNestingLevel;
	}

	internal static void SetThreadCount(int value)
	{
		_recursionNestingLevel = value;
	}

	internal static int GetSharedCount()
	{
		return _maxRecursionNestingLevel;
	}

	internal static void SetSharedCount(int value)
	{
		_maxRecursionNestingLevel = value;
	}

	internal static bool GetCached()
	{
		return _maxRecursionNestingLevelInitialized;
	}

	internal static void SetCached(bool value)
	{
		_maxRecursionNestingLevelInitialized = value;
	}

	internal static bool GetEnabled()
	{
		return _useSerializationWithoutOuterTagForXmlAttributeRoundtrip;
	}

	internal static void SetEnabled(bool value)
	{
		_useSerializationWithoutOuterTagForXmlAttributeRoundtrip = value;
	}
}
