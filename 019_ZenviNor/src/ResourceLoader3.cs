/*
 * Holds fields loaded at construction and forwards every method except GetInstance to a ScriptHost
 * from EmbeddedResourceHelper. Each method packs its arguments, usually the instance itself, into
 * an object array. It passes that array, the resource stream and a fixed key string to afue when
 * no result is needed, or to afrl when one is, and casts the returned object. The static
 * constructor makes a first call with no arguments before any instance or static member is used.
 * Each instance then fills its fields through LoadFields and registers itself.
 */
using System.IO;

[PortingNote]
internal sealed class ResourceLoader3
{
	/// <summary>
	/// GetInstance returns this public static field as it is, so it stays null until something
	/// assigns it.
	/// </summary>
	internal static ResourceLoader3 Instance;

	private LicenseInfo licenseInfo;

	private string firstText;

	private string secondText;

	private string thirdText;

	private bool flag;

	private int firstNumber;

	private int secondNumber;

	public ResourceLoader3()
	{
		// LoadFields runs before RegisterInstance, so the fields already hold loaded values when
		// the instance is passed to the host.
		LoadFields(ref licenseInfo, ref thirdText, ref firstNumber, ref secondNumber);
		RegisterInstance();
	}

	static ResourceLoader3()
	{
		ScriptHost host = EmbeddedResourceHelper.GetInstance();
		Stream resourceStream = EmbeddedResourceHelper.GetResourceStream();
		host.afue(resourceStream, "(+h-l-n-W@", null);
	}

	public static ResourceLoader3 GetInstance()
	{
		return Instance;
	}

	private static void SetInstance(ResourceLoader3 loader)
	{
		object[] array = new object[1];
		array[0] = loader;
		ScriptHost host = EmbeddedResourceHelper.GetInstance();
		Stream resourceStream = EmbeddedResourceHelper.GetResourceStream();
		host.afue(resourceStream, "d4Ht(-n-W@", array);
	}

	internal bool CheckValue(string first, string second)
	{
		// The host receives the instance first, then both strings, in this order.
		object[] array = new object[3]
		{
			this,
			first,
			second
		};
		// The returned object is unboxed to bool, and any other type throws InvalidCastException.
		return (bool)EmbeddedResourceHelper.GetInstance().afrl(EmbeddedResourceHelper.GetResourceStream(), "F\"K!t-n-W>", array);
	}

	internal void Refresh()
	{
		object[] array = new object[1];
		array[0] = this;
		ScriptHost host = EmbeddedResourceHelper.GetInstance();
		Stream resourceStream = EmbeddedResourceHelper.GetResourceStream();
		host.afue(resourceStream, ")D*Qp-n-WY", array);
	}

	internal static MetaResult LoadPrimary()
	{
		return (MetaResult)EmbeddedResourceHelper.GetInstance().afrl(EmbeddedResourceHelper.GetResourceStream(), "FtG=\"-n-W6", null);
	}

	internal static MetaResult LoadSecondary()
	{
		return (MetaResult)EmbeddedResourceHelper.GetInstance().afrl(EmbeddedResourceHelper.GetResourceStream(), "nLZ@H-n-W6", null);
	}

	internal static void Reset()
	{
		ScriptHost host = EmbeddedResourceHelper.GetInstance();
		Stream resourceStream = EmbeddedResourceHelper.GetResourceStream();
		host.afue(resourceStream, "\\h,Nf-n-W@", null);
	}

	internal decimal GetPrice()
	{
		object[] array = new object[1];
		array[0] = this;
		object obj = EmbeddedResourceHelper.GetInstance().afrl(EmbeddedResourceHelper.GetResourceStream(), "Lb154-n-WL", array);
		// The host must return a boxed decimal. A null result throws NullReferenceException on
		// unboxing, and any other type throws InvalidCastException.
		return (decimal)obj;
	}

	internal decimal GetDiscount()
	{
		object[] array = new object[1];
		array[0] = this;
		object obj = EmbeddedResourceHelper.GetInstance().afrl(EmbeddedResourceHelper.GetResourceStream(), "fI\\^/-n-WK", array);
		return (decimal)obj;
	}

	internal void Save()
	{
		object[] array = new object[1];
		array[0] = this;
		ScriptHost host = EmbeddedResourceHelper.GetInstance();
		Stream resourceStream = EmbeddedResourceHelper.GetResourceStream();
		host.afue(resourceStream, "[4O!a-n-Wd", array);
	}

	private static bool IsSubscriptionValid(Subscription subscription)
	{
		object[] array = new object[1];
		array[0] = subscription;
		return (bool)EmbeddedResourceHelper.GetInstance().afrl(EmbeddedResourceHelper.GetResourceStream(), "\"t_G\\-n-WQ", array);
	}

	internal string GetName()
	{
		object[] array = new object[1];
		array[0] = this;
		return (string)EmbeddedResourceHelper.GetInstance().afrl(EmbeddedResourceHelper.GetResourceStream(), "=tM?[-n-WQ", array);
	}

	internal NamedResource GetOwner()
	{
		object[] array = new object[1];
		array[0] = this;
		return (NamedResource)EmbeddedResourceHelper.GetInstance().afrl(EmbeddedResourceHelper.GetResourceStream(), "IP!0*-n-WP", array);
	}

	private static void LoadFields(ref LicenseInfo info, ref string text, ref int first, ref int second)
	{
		object[] array = new object[4]
		{
			info,
			text,
			first,
			second
		};
		// The finally block copies the array back even when the host call throws. Each ref
		// argument therefore receives whatever its array slot holds, or its original value if
		// nothing changed it.
		try
		{
			EmbeddedResourceHelper.GetInstance().afue(EmbeddedResourceHelper.GetResourceStream(), "!A,oW-n-W`", array);
		}
		finally
		{
			info = (LicenseInfo)array[0];
			text = (string)array[1];
			// Unboxing to int throws if the host left null or a non-int value in these slots.
			first = (int)array[2];
			second = (int)array[3];
		}
	}

	private void RegisterInstance()
	{
		object[] array = new object[1];
		array[0] = this;
		EmbeddedResourceHelper.GetInstance().afue(EmbeddedResourceHelper.GetResourceStream(), "j=Mu;-n-W^", array);
	}
}
