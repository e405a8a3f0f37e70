/*
 * Each method forwards its arguments to a shared invoker from ResourceLoader5. It packs them into
 * an object array, with the instance first for instance methods, passes the method stream and a
 * fixed string identifier, and casts any result to the declared return type. What each call does
 * is decided by the invoker for that identifier. The fields hold store data; a shared instance and
 * two change lists are kept as static volatile fields.
 */
using System;
using System.IO;
using System.Xml;

internal sealed class SettingsStore
{
	private string[] keys;

	private string location;

	private DateTime firstTimestamp;

	private DateTime lastTimestamp;

	private SettingsData settings;

	/// <summary>
	/// volatile makes each read and write of these static references go to memory, so threads see
	/// the latest assigned object. It does not protect the objects they refer to.
	/// </summary>
	private static volatile SettingsStore instance;

	private static volatile ChangeList<string> firstChanges;

	private static volatile ChangeList<string> secondChanges;

	/// <summary>
	/// The argument order is instance, name, value, and it must match the order the invoker expects
	/// for this identifier.
	/// </summary>
	internal void WriteRecord(string name, object value)
	{
		object[] arguments = new object[3];
		arguments[0] = this;
		arguments[1] = name;
		arguments[2] = value;
		ResourceLoader5.GetInvoker().InvokeVoid(ResourceLoader5.GetMethodStream(), "M4C30R@'J^", arguments);
	}

	private static Stream OpenStream(string name, object value)
	{
		object[] arguments = new object[2];
		arguments[0] = name;
		arguments[1] = value;
		// A null result casts to a null Stream; a result of any other type throws
		// InvalidCastException.
		return (Stream)ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetMethodStream(), "Xdl#TR@'H`", arguments);
	}

	internal void SaveEntry(StreamSource4 source)
	{
		object[] arguments = new object[2];
		arguments[0] = this;
		arguments[1] = source;
		ResourceLoader5.GetInvoker().InvokeVoid(ResourceLoader5.GetMethodStream(), "?(@OYR@'Ha", arguments);
	}

	private void SaveToStream(Stream stream)
	{
		object[] arguments = new object[2];
		arguments[0] = this;
		arguments[1] = stream;
		ResourceLoader5.GetInvoker().InvokeVoid(ResourceLoader5.GetMethodStream(), "!h>mSR@'I#", arguments);
	}

	internal static SettingsData LoadSettings()
	{
		// There are no arguments, so null is passed instead of an array.
		return (SettingsData)ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetMethodStream(), "b+,)qR@'I>", null);
	}

	internal static SettingsData LoadDefaultSettings()
	{
		return (SettingsData)ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetMethodStream(), "j.)a5R@'I;", null);
	}

	private SettingsDocument ParseDocument(XmlDocument document)
	{
		object[] arguments = new object[2];
		arguments[0] = this;
		arguments[1] = document;
		return (SettingsDocument)ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetMethodStream(), "VOX9MR@'I<", arguments);
	}

	private static void ImportNode(XmlNode source, XmlNode target, SettingsDocument document)
	{
		object[] arguments = new object[3];
		arguments[0] = source;
		arguments[1] = target;
		arguments[2] = document;
		ResourceLoader5.GetInvoker().InvokeVoid(ResourceLoader5.GetMethodStream(), "'V(eeR@'Ik", arguments);
	}

	private static string ReadString(XmlElement element, string name)
	{
		object[] arguments = new object[2];
		arguments[0] = element;
		arguments[1] = name;
		return (string)ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetMethodStream(), "St)FER@'Id", arguments);
	}

	private static DateTime ReadDate(XmlElement element, string name)
	{
		object[] arguments = new object[2];
		arguments[0] = element;
		arguments[1] = name;
		// The result is unboxed, so a null or non-DateTime result throws instead of giving a
		// default date.
		return (DateTime)ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetMethodStream(), ">F_=WR@'Id", arguments);
	}

	private static XmlElement FindChild(XmlElement element, string name)
	{
		object[] arguments = new object[2];
		arguments[0] = element;
		arguments[1] = name;
		return (XmlElement)ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetMethodStream(), "b+G;tR@'Jc", arguments);
	}

	private static ChangeList<string> ReadFirstChanges(SettingsDocument document)
	{
		object[] arguments = new object[1];
		arguments[0] = document;
		return (ChangeList<string>)ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetMethodStream(), "=.c+VR@'Jc", arguments);
	}

	private static ChangeList<string> ReadSecondChanges(SettingsDocument document)
	{
		object[] arguments = new object[1];
		arguments[0] = document;
		return (ChangeList<string>)ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetMethodStream(), "`1NZnR@'K@", arguments);
	}

	/// <summary>
	/// values is passed as a single array element, not spread into the argument list.
	/// </summary>
	private static void Trace(string format, object[] values)
	{
		object[] arguments = new object[2];
		arguments[0] = format;
		arguments[1] = values;
		ResourceLoader5.GetInvoker().InvokeVoid(ResourceLoader5.GetMethodStream(), "\\\"B:aR@'K<", arguments);
	}

	/// <summary>
	/// condition is boxed and passed along; the invoker decides whether to trace.
	/// </summary>
	private static void TraceIf(bool condition, string format, object[] values)
	{
		object[] arguments = new object[3];
		arguments[0] = condition;
		arguments[1] = format;
		arguments[2] = values;
		ResourceLoader5.GetInvoker().InvokeVoid(ResourceLoader5.GetMethodStream(), ":nOAOR@'K<", arguments);
	}

	internal static void WriteTimestamp(DateTime timestamp)
	{
		object[] arguments = new object[1];
		arguments[0] = timestamp;
		ResourceLoader5.GetInvoker().InvokeVoid(ResourceLoader5.GetMethodStream(), "d\\!/'R@'K9", arguments);
	}
}
