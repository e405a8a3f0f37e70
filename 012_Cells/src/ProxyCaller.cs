/*
 * Every method body packs its arguments into an object array, with the instance first for instance
 * methods, and passes them to the handler from EmbeddedResourceLoader.GetHandler together with the
 * loader's resource stream and a key string. Calls that yield a value go through bjlw, and the
 * object it returns is cast to the declared return type. Calls that yield nothing go through bjmc.
 * GetItems and GetOwner are the only methods that read fields directly, and each returns its field
 * as stored.
 */
using System.Collections;
using System.Diagnostics;
using System.IO;

using System.Security;

internal sealed class ProxyCaller
{
	/// <summary>
	/// Immutable key and text pair that only the constructor sets.
	/// </summary>
	private
		struct
		NamedEntry
	{
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		internal readonly
			string
			Key
		;

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		internal readonly
			string
			Text
		;

		internal
			NamedEntry(string
				key,
				string
				text)
		{
			this.Key = key;
			this.Text = text;
		}
	}

	private
		string
		name
	;

	private
		string[]
		items
	;

	private
		gwo
		owner
	;

	private
		string
		first
	;

	private
		string
		second
	;

	private
		string
		third
	;

	private
		ccu
		result
	;

	private static
		ProxyCaller
		instance
	;

	private static
		Hashtable
		cache
	;

	private static readonly
		NamedEntry[]
		entries
	;

	/// <summary>
	/// The static constructor makes a handler call of the same kind with no arguments, so it runs
	/// once before the type is first used.
	/// </summary>
	static ProxyCaller()
	{
		EmbeddedResourceLoader.GetHandler().bjmc(EmbeddedResourceLoader.GetResourceStream(), "WC06G5sRd@", null);
	}

	internal
		void
		Attach(SessionState2
			state)
	{
		object[] args = new object[]
		{
			this,
			state
		};
		EmbeddedResourceLoader.GetHandler().bjmc(EmbeddedResourceLoader.GetResourceStream(), "-U^Ho5sRdE", args);
	}

	internal
		int
		Read(Stream
			stream)
	{
		object[] args = new object[]
		{
			this,
			stream
		};
		// Casting to int unboxes the handler's result, and the cast throws if the result is null
		// or of another type.
		return (int)EmbeddedResourceLoader.GetHandler().bjlw(EmbeddedResourceLoader.GetResourceStream(), "KLA=\"5sRdC", args);
	}

	private
		bool
		Check(string
			value1,
			string
			value2)
	{
		object[] args = new object[]
		{
			this,
			value1,
			value2
		};
		return (bool)EmbeddedResourceLoader.GetHandler().bjlw(EmbeddedResourceLoader.GetResourceStream(), "F[S_h5sRdM", args);
	}

	internal static
		ccu
		Create()
	{
		// Static calls pass no instance, and Create passes null in place of an argument array.
		return (ccu)EmbeddedResourceLoader.GetHandler().bjlw(EmbeddedResourceLoader.GetResourceStream(), "1IO`&5sRdN", null);
	}

	internal static
		ccu
		Lookup(string
			key)
	{
		object[] args = new object[]
		{
			key
		};
		return (ccu)EmbeddedResourceLoader.GetHandler().bjlw(EmbeddedResourceLoader.GetResourceStream(), "%R`fV5sRdL", args);
	}

	internal static
		void
		Register(gwo
			target,
			string
			key)
	{
		object[] args = new object[]
		{
			target,
			key
		};
		EmbeddedResourceLoader.GetHandler().bjmc(EmbeddedResourceLoader.GetResourceStream(), ">!tkM5sReX", args);
	}

	private
		string[]
		GetItems()
	{
		return this.items;
	}

	private
		gwo
		GetOwner()
	{
		return this.owner;
	}

	private
		byte[]
		ReadBytes(Stream
			stream)
	{
		object[] args = new object[]
		{
			this,
			stream
		};
		return (byte[])EmbeddedResourceLoader.GetHandler().bjlw(EmbeddedResourceLoader.GetResourceStream(), "G=4qj5sReW", args);
	}

	private static
		string
		Resolve(string
			value)
	{
		object[] args = new object[]
		{
			value
		};
		return (string)EmbeddedResourceLoader.GetHandler().bjlw(EmbeddedResourceLoader.GetResourceStream(), "<CB>H5sRe^", args);
	}

	private static
		void
		Store(string
			value1,
			string
			value2,
			int
			number)
	{
		object[] args = new object[]
		{
			value1,
			value2,
			number
		};
		EmbeddedResourceLoader.GetHandler().bjmc(EmbeddedResourceLoader.GetResourceStream(), "6UXF65sRd=", args);
	}

	private static
		Hashtable
		GetTable()
	{
		return (Hashtable)EmbeddedResourceLoader.GetHandler().bjlw(EmbeddedResourceLoader.GetResourceStream(), "0LSE#5sRdA", null);
	}
}
