/*
 * Holds one CSS declaration: either a typed value of T or one of the global keywords inherit,
 * initial, revert, revert-layer or unset, plus an important flag. A globalValue of None marks the
 * typed case; SetValue switches to it, and the keyword constructors refuse None. Serialization
 * takes the name from the property descriptor and the value text from Revision, which prints the
 * keyword or asks the value for its Status. Equality and hashing use the keyword, the importance
 * and, for typed declarations only, the value; the descriptor takes no part.
 */
using System;
using System.Diagnostics;
using System.IO;

internal sealed class CssPropertyValue<T> : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem> where T : IStatusSource
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CssProperty property;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private T propertyValue;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CssCommonValue globalValue;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool important;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly CssPropertyValue<T> InheritValue = new CssPropertyValue<T>(CssCommonValue.Inherit, false);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly CssPropertyValue<T> InitialValue = new CssPropertyValue<T>(CssCommonValue.Initial, false);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly CssPropertyValue<T> RevertValue = new CssPropertyValue<T>(CssCommonValue.Revert, false);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly CssPropertyValue<T> RevertLayerValue = new CssPropertyValue<T>(CssCommonValue.RevertLayer, false);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly CssPropertyValue<T> UnsetValue = new CssPropertyValue<T>(CssCommonValue.Unset, false);

	public CssPropertyValue(CssCommonValue globalValue, bool important)
	{
		if (globalValue == CssCommonValue.None)
		{
			throw new ArgumentOutOfRangeException("globalValue");
		}
		// With no value to ask, the descriptor is looked up from the type T itself.
		property = TypeKindMap.ResolveKind(typeof(T));
		this.globalValue = globalValue;
		this.important = important;
		propertyValue = default(T);
	}

	public CssPropertyValue(CssProperty property, CssCommonValue globalValue, bool important)
	{
		if (globalValue == CssCommonValue.None)
		{
			throw new ArgumentOutOfRangeException("globalValue");
		}
		this.property = property;
		this.globalValue = globalValue;
		this.important = important;
		propertyValue = default(T);
	}

	/// <summary>
	/// The descriptor comes from the value's Progress(); globalValue is not assigned here and keeps
	/// the enum's default.
	/// </summary>
	public CssPropertyValue(T property, bool important)
	{
		if ((object)property == null)
		{
			throw new ArgumentNullException("property");
		}
		this.property = property.Progress();
		propertyValue = property;
		this.important = important;
	}

	/// <summary>
	/// True only for a declaration with no keyword whose value is missing or reports IsBusy;
	/// keyword declarations give false.
	/// </summary>
	public bool HashKey()
	{
		if ((object)propertyValue == null || propertyValue.IsBusy())
		{
			return globalValue == CssCommonValue.None;
		}
		return false;
	}

	/// <summary>
	/// True when a global keyword is set, which is the case in which GetValue throws.
	/// </summary>
	public bool IsStable()
	{
		return globalValue != CssCommonValue.None;
	}

	public CssCommonValue GlobalKeyword()
	{
		return globalValue;
	}

	public CssProperty PropertyDescriptor()
	{
		return property;
	}

	public string Version()
	{
		return property.Name();
	}

	public string Revision()
	{
		switch (globalValue)
		{
		// The default branch also covers None, the typed case, where the value's Status text is
		// written.
		default:
			return propertyValue.Status();
		case CssCommonValue.Inherit:
			return "inherit";
		case CssCommonValue.Initial:
			return "initial";
		case CssCommonValue.Revert:
			return "revert";
		case CssCommonValue.RevertLayer:
			return "revert-layer";
		case CssCommonValue.Unset:
			return "unset";
		}
	}

	public bool IsImportant()
	{
		return important;
	}

	public void IsImportant(bool value)
	{
		important = value;
	}

	public T GetValue()
	{
		if (IsStable())
		{
			throw new InvalidOperationException(string.Format("Cannot return a value for the property '{0}', because this CSS declaration has a Global value '{1}'", Version(), globalValue));
		}
		return propertyValue;
	}

	public void SetValue(T value)
	{
		if ((object)value == null)
		{
			throw new ArgumentNullException("value");
		}
		propertyValue = value;
		// Clearing the keyword makes this a typed declaration, so GetValue now returns the value.
		globalValue = CssCommonValue.None;
	}

	public bool IsDeprecated()
	{
		return property.IsImportant();
	}

	public ValueKind Origin()
	{
		return property.Category();
	}

	bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
	{
		if ((object)this == (object)other)
		{
			return true;
		}
		if (other == null)
		{
			return false;
		}
		CssPropertyValue<T> val = other as CssPropertyValue<T>;
		if ((object)val == null)
		{
			return false;
		}
		if (globalValue != val.globalValue)
		{
			return false;
		}
		if (important != val.important)
		{
			return false;
		}
		// Two declarations with the same keyword and importance are equal whatever their values or
		// descriptors.
		if (globalValue != CssCommonValue.None)
		{
			return true;
		}
		T current = propertyValue;
		T otherValue = val.propertyValue;
		// Values must share a runtime type before T.Equals is asked, so values of different
		// subclasses of T never compare equal.
		if (current.GetType() != otherValue.GetType())
		{
			return false;
		}
		return current.Equals(otherValue);
	}

	/// <summary>
	/// Same rules as the interface Equals, but static so it also copes with a null left side; both
	/// operators and Equals(object) route here.
	/// </summary>
	public static bool AreEqual(CssPropertyValue<T> a, IVersionedItem b)
	{
		if ((object)a == (object)b)
		{
			return true;
		}
		if ((object)a == null || b == null)
		{
			return false;
		}
		CssPropertyValue<T> val = b as CssPropertyValue<T>;
		if ((object)val == null)
		{
			return false;
		}
		if (a.globalValue != val.globalValue)
		{
			return false;
		}
		if (a.important != val.important)
		{
			return false;
		}
		if (a.globalValue != CssCommonValue.None)
		{
			return true;
		}
		T current = a.propertyValue;
		T otherValue = val.propertyValue;
		if (current.GetType() != otherValue.GetType())
		{
			return false;
		}
		return current.Equals(otherValue);
	}

	public static bool operator ==(CssPropertyValue<T> t, CssPropertyValue<T> u)
	{
		return CssPropertyValue<T>.AreEqual(t, u);
	}

	public static bool operator !=(CssPropertyValue<T> t, CssPropertyValue<T> u)
	{
		return !CssPropertyValue<T>.AreEqual(t, u);
	}

	public override bool Equals(object obj)
	{
		return CssPropertyValue<T>.AreEqual(this, obj as IVersionedItem);
	}

	public override int GetHashCode()
	{
		// Keyword declarations hash by keyword alone, matching Equals, which ignores their values;
		// importance is left out, which still keeps equal objects on equal hashes.
		if (IsStable())
		{
			return (int)globalValue ^ 111222333;
		}
		return propertyValue.GetHashCode();
	}

	/// <summary>
	/// Writes the descriptor's name, the Revision text and the importance flag through CssWriter.
	/// </summary>
	public string Serialize(FormatOptions options)
	{
		return CssWriter.WriteDeclaration(Version(), Revision(), important, options);
	}

	public void Serialize(FormatOptions options, TextWriter tw)
	{
		CssWriter.WriteDeclaration(Version(), Revision(), important, options, tw);
	}
}
