using System;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using Aspose.Slides;

/// <summary>
/// Looks up, once per process, the one non-public struct in the Aspose.Slides assembly whose
/// four-long constructor has the given default values, and passes load options to it.
/// </summary>
internal sealed class LicenseActivator : TypeCache<LicenseActivator>, IValueSetter
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly object licenseHandler;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly byte[] noticeBytes;

	static LicenseActivator()
	{
		licenseHandler = null;
		Type[] types = new Type[4]
		{
			typeof(long),
			typeof(long),
			typeof(long),
			typeof(long)
		};
		Type[] array = null;
		try
		{
			array = typeof(Presentation).Assembly.GetTypes();
		}
		catch (ReflectionTypeLoadException ex)
		{
			// Types that fail to load come back as null entries, which the loop skips.
			array = ex.Types;
		}
		long first = 9937416103L;
		long second = 12160126062L;
		long third = 8555092912L;
		long fourth = 11312394723L;
		foreach (Type type in array)
		{
			if (type == null || !type.IsValueType || type.IsEnum || type.IsPublic)
			{
				continue;
			}
			ConstructorInfo constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, types, null);
			if (constructor == null)
			{
				continue;
			}
			ParameterInfo[] parameters = constructor.GetParameters();
			if (parameters.Length == types.Length && object.Equals(parameters[0].RawDefaultValue, first) && object.Equals(parameters[1].RawDefaultValue, second) && object.Equals(parameters[2].RawDefaultValue, third) && object.Equals(parameters[3].RawDefaultValue, fourth))
			{
				// More than one match, or none, fails the type initializer, so every later use
				// throws TypeInitializationException.
				if (licenseHandler != null)
				{
					throw new InvalidOperationException();
				}
				// Array.CreateInstance yields a default instance without running any constructor.
				licenseHandler = Array.CreateInstance(type, 1).GetValue(0);
			}
		}
		if (licenseHandler == null)
		{
			throw new InvalidOperationException();
		}
		noticeBytes = ReverseXor(ProductInfo7.Instance().GetEvaluationNotice());
	}

	/// <summary>
	/// Reverses the UTF-8 bytes and XORs each with its index, truncated to a byte: "ab" gives
	/// 'b'^0, then 'a'^1.
	/// </summary>
	private static byte[] ReverseXor(string A_0)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(A_0);
		byte[] array = new byte[bytes.Length];
		for (int i = 0; i < bytes.Length; i++)
		{
			array[i] = (byte)(bytes[bytes.Length - i - 1] ^ i);
		}
		return array;
	}

	public void SetValue(object A_0, bool A_1)
	{
		LoadOptions loadOptions = A_0 as LoadOptions;
		// Anything other than LoadOptions is ignored.
		if (loadOptions == null)
		{
			return;
		}
		object[] array = new object[3] { loadOptions, A_1, noticeBytes };
		// Equals is the call that carries the options, flag and notice bytes; its result is
		// ignored.
		licenseHandler.Equals(array);
	}
}
