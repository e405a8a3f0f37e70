/*
 * Provides three helpers: a routine that zeroes scalars and arrays, a box that holds only value
 * types and can copy from other holders, and a font that reads its name and style from a
 * descriptor's character mapper. The box's copy dispatches on the source's kind code, and for a
 * matching boxed struct it overwrites the fields in place. The font throws on every call that
 * needs graphics.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

internal static class MemoryCleaner
{
	/// <summary>
	/// Reading the zero from a volatile field and writing the result to a volatile sink makes each
	/// clear a volatile access that the JIT cannot drop.
	/// </summary>
	private static volatile int zero;
	private static volatile int sink;

	public static void Clear(ref byte target)
	{
		target = (byte)zero;
		sink = target;
	}

	public static void Clear(ref int target)
	{
		target = zero;
		sink = target;
	}

	public static void Clear(ref long target)
	{
		target = zero;
		sink = (int)target;
	}

	public static void Clear(ref char target)
	{
		target = (char)zero;
		sink = target;
	}

	public static void Clear(Array array, int index, int length)
	{
		Array.Clear(array, index, length);
	}

	/// <summary>
	/// The length is taken from dimension 0 only, so a multidimensional array has just that many
	/// leading elements cleared, and a null array throws.
	/// </summary>
	public static void Clear(Array array)
	{
		Clear(array, 0, array.GetLength(0));
	}
}

internal sealed class ValueBox : Copyable
{
	private const int ArrayKind = 7;
	private const int ValueBoxKind = 25;

	object stored;

	/// <summary>
	/// Null is allowed, but any reference-type value throws ArgumentException, both here and in
	/// SetValue.
	/// </summary>
	public ValueBox(object value) : base(ValueBoxKind)
	{
		if (value != null && !(value is System.ValueType))
		throw new System.ArgumentException();
		this.stored = value;
	}

	public object GetValue()
	{
		return this.stored;
	}

	public void SetValue(object value)
	{
		if (value != null && !(value is System.ValueType))
		throw new System.ArgumentException();
		this.stored = value;
	}

	public override object Value
	{
		get { return this.GetValue(); }
		set { this.SetValue(value); }
	}

	private static bool CanCopyFields(Type type)
	{
		// Generic types whose namespace and name match these looked-up entries skip the field copy
		// and fall back to replacing the stored value.
		if (type.IsGenericType && type.Namespace == StringTable.Get(2013327051))
		{
			string name = type.Name;
			if (name == StringTable.Get(2013327036) || name == StringTable.Get(2013327009))
				return false;
		}
		return true;
	}

	public override Copyable CopyFrom(Copyable source)
	{
		this.SetAttributes(source.GetAttributes());
		int kind = source.GetKind();
		if (kind == ArrayKind)
		{
			this.SetValue(((ArrayHolder)source).GetValue());
		}
		else if (kind == ValueBoxKind)
		{
			object sourceValue = ((ValueBox)source).GetValue();
			object targetValue = this.GetValue();
			if (targetValue != null && sourceValue != null)
			{
				Type type = targetValue.GetType();
				// When both sides hold the same non-primitive, non-enum struct type, each field is
				// written into the existing boxed target, so every holder of that box sees the
				// change. It then returns early without replacing the box.
				if (!type.IsPrimitive && !type.IsEnum && type == sourceValue.GetType() && CanCopyFields(type))
				{
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
					{
						field.SetValue(targetValue, field.GetValue(sourceValue));
					}
					return this;
				}
			}
			this.SetValue(sourceValue);
		}
		else
		{
			// For any other kind, the source's Value property is passed through SetValue, so a
			// reference-type value throws.
			this.SetValue(source.Value);
		}
		return this;
	}

	public override Copyable Clone()
	{
		// The new box receives the same stored object reference.
		ValueBox copy = new ValueBox(this.stored);
		copy.SetAttributes(this.GetAttributes());
		return copy;
	}
}

internal sealed class DescriptorFont : FontBase
{
	internal DescriptorFont(FontDescriptor descriptor) : base(descriptor)
	{
	}

	internal override GraphicsHandle Graphics
	{
		get { throw new UnsupportedCallException("Call this method on graphics"); }
		set { }
	}

	public override ICharMapper CharMapper
	{
		get { return base.CharMapper; }
	}

	public override String Name
	{
		// This and the other name properties cast the mapper to FontNameInfo, so a mapper of
		// another type throws InvalidCastException.
		get { return ((FontNameInfo)this.CharMapper).GetName(); }
	}

	public override String OriginalName
	{
		get { return ((FontNameInfo)this.CharMapper).GetOriginalName(); }
	}

	public override String SourceFontName
	{
		get { return ((FontNameInfo)this.CharMapper).GetFullName(); }
	}

	public override FontStyle2 Style
	{
		get { return this.ResolveStyle(); }
	}

	public override int Size
	{
		get
		{
			// With no mapper the size is reported as 0.
			if (this.CharMapper != null)
				return ((ISizedCharMapper)this.CharMapper).Metrics.GetSize();
			return 0;
		}
	}

	public override ContentSource LoadFromFile(string fileName, RenderOptions2 options)
	{
		throw new UnsupportedCallException("Call this method on graphics");
	}

	public override ContentSource Load(ContextInfo info, RenderOptions2 options)
	{
		throw new UnsupportedCallException("Call this method on graphics");
	}

	public override ContextInfo[] GetContextInfos()
	{
		throw new UnsupportedCallException("Call this method on graphics");
	}

	private FontStyle2 ResolveStyle()
	{
		FontStyle2 style = 0;

		String fullName = ((FontNameInfo)this.CharMapper).GetFullName();
		double italicAngle = ((FontNameInfo)this.CharMapper).GetItalicAngle();

		if (fullName != null)
		{
			String lowerName = fullName.ToLower();
			if (lowerName.IndexOf(SR.Bold) != -1)
				style |= FontStyle2.Bold;
			// A nonzero italic angle alone is enough. For example, an angle of -12 with a name
			// containing no keyword still gives Italic.
			if (italicAngle != 0 || lowerName.IndexOf(SR.Italic) != -1
				|| lowerName.IndexOf(SR.Oblique) != -1)
				style |= FontStyle2.Italic;
		}
		else if (italicAngle != 0)
			style |= FontStyle2.Italic;
		// A null full name with a zero angle, or a name matching no keyword with a zero angle,
		// ends up Regular.
		if (style == 0)
			style = FontStyle2.Regular;
		return style;
	}
}
