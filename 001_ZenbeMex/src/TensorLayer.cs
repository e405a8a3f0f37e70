/*
 * Holds several independent internal types. TensorLayer stores per-channel weights and biases,
 * checks their shapes when they are set and again when an item arrives, and passes both to a
 * pipeline to build its calculator. ListStyle2 keeps a fixed registry of bullet and numbering
 * formats, built once by its static constructor, and picks one by number format, by name and
 * level, or from a list level. CollectionConverterFactory chooses and instantiates a serializer
 * type for an enumerable type, and the remaining types are small helpers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Reflection;
using ZenbeMex;
using ZenbeMex.Lists;

/// <summary>
/// Layer holding a weight tensor and a bias vector for a fixed number of channels.
/// </summary>
internal sealed class TensorLayer : IndicatorBase<float>, IFloatBuffer, IFloatSequence, IGenericResolver<float>
{
	/// <summary>
	/// Shaped {1, channels, values per channel, 1} by SetLayerParameters; null until that is
	/// called.
	/// </summary>
	private Tensor<float> m_Weights;
	/// <summary>
	/// One value per channel, set by SetBiases; null until then.
	/// </summary>
	private Tensor<float> m_Biases;
	/// <summary>
	/// Set only from the constructor and always positive, so the division and modulo checks below
	/// cannot divide by zero.
	/// </summary>
	private int m_ChannelCount;

	internal TensorLayer(int field)
	{
		// Zero or negative channel counts are rejected before any state is set.
		if (field <= 0)
			throw new ArgumentException(StringTable.GetString(1247128880));

		Initialize(field);
	}

	internal int GetChannelCount()
	{
		return m_ChannelCount;
	}

	private void SetChannelCount(int d)
	{
		m_ChannelCount = d;
	}

	public void SetLayerParameters(float[] x)
	{
		if (x == null)
			throw new ArgumentNullException(StringTable.GetString(1247128839));
		// The flat array must split evenly across channels: with 3 channels, 12 values give a {1,
		// 3, 4, 1} tensor, while 10 values throw.
		if (x.Length % GetChannelCount() != 0)
			throw new ArgumentException(StringTable.GetString(1247128828));

		int length = x.Length / GetChannelCount();
		m_Weights = new Tensor<float>(x, new int[] { 1, GetChannelCount(), length, 1 });
	}

	public float[] Values()
	{
		if (m_Weights == null)
			return new float[0];
		return m_Weights.ToArray(true);
	}

	public void SetBiases(float[] x)
	{
		if (x == null)
			throw new ArgumentNullException(StringTable.GetString(1247128758));
		// Exactly one bias per channel: with 3 channels a 3-value array is accepted and any other
		// length throws.
		if (x.Length != GetChannelCount())
			throw new ArgumentException(StringTable.GetString(1247127883));

		m_Biases = new Tensor<float>(x, GetChannelCount());
	}

	public float[] GetBias()
	{
		if (m_Biases == null)
			return new float[0];
		return m_Biases.ToArray(true);
	}

	protected override void ApplyOptions(IFilterPipeline pipeline)
	{
		// Whatever the pipeline builds from the current weights and biases becomes the calculator;
		// either may still be null here, since only OnItem checks them.
		SetCalculator(pipeline.Apply(m_Weights, m_Biases));
	}

	/// <summary>
	/// Validates the weight and bias sizes.
	/// </summary>
	protected override void OnItem(DataReference item)
	{
		// Checks run in order (weights set, biases set, matching channel counts, weight feature
		// count equal to the item's) and the first failure throws.
		if (m_Weights == null)
			throw new NullReferenceException(GetKey() + StringTable.GetString(1247127816));
		if (m_Biases == null)
			throw new NullReferenceException(GetKey() + StringTable.GetString(1247127788));
		if (m_Weights.ChannelCount() != m_Biases.ChannelCount())
			throw new ArgumentException(StringTable.GetString(1247128739));
		if (m_Weights.FeatureCount() != item.FeatureCount())
			throw new ArgumentException(StringTable.GetString(1247128673));
	}

	private void Initialize(int field)
	{
		// The key is set first; OnItem's null-reference messages begin with it.
		SetKey(StringTable.GetString(1247128608));
		SetChannelCount(field);
	}
}

/// <summary>
/// Describes a list numbering or bullet format.
/// </summary>
internal sealed class ListStyle2
{
	private readonly bool m_IsBullet;
	private readonly string m_NumberFormat;
	private readonly string m_DisplayFormat;
	private readonly ListTemplate m_Template;
	private readonly NumberStyle m_NumberStyle;
	/// <summary>
	/// Bullet formats carry a font and character; numbering formats hold empty strings here.
	/// </summary>
	private readonly string m_BulletFont;
	private readonly string m_BulletCharacter;

	private static readonly ListStyle2 CircleBullet;
	private static readonly ListStyle2 DefaultBullet;
	private static readonly ListStyle2 SquareBullet;
	private static readonly ListStyle2 ArabicNumber;
	private static readonly ListStyle2 LeadingZeroNumber;
	private static readonly ListStyle2 LowercaseLetterNumber;
	private static readonly ListStyle2 LowercaseRomanNumber;
	private static readonly ListStyle2 UppercaseLetterNumber;
	private static readonly ListStyle2 UppercaseRomanNumber;
	/// <summary>
	/// Filled in registration order by the static constructor; FindByNumberFormat returns the first
	/// match in this order.
	/// </summary>
	private static readonly List<ListStyle2> AllFormats;

	private ListStyle2(string fmt, bool isBullet, string displayFormat, ListTemplate template, NumberStyle style, string bulletFont, string bulletCharacter)
	{
		m_NumberFormat = fmt;
		m_IsBullet = isBullet;
		m_DisplayFormat = displayFormat;
		m_Template = template;
		m_NumberStyle = style;
		m_BulletFont = bulletFont;
		m_BulletCharacter = bulletCharacter;
	}

	/// <summary>
	/// AllFormats must exist before the Register calls append to it. Of the fourteen registrations,
	/// the first nine are kept in named fields for FromListLevel and GetBulletByIndex; the last
	/// five live only in AllFormats and are reached through FindByNumberFormat.
	/// </summary>
	static ListStyle2()
	{
		AllFormats = new List<ListStyle2>();
		// For bullets the same string serves as both number format and display format.
		CircleBullet = RegisterBullet(StringTable.GetString(1247257198), StringTable.GetString(1247257198), ListTemplate.BulletCircle, StringTable.GetString(1247024185), StringTable.GetString(1247023619));
		DefaultBullet = RegisterBullet(StringTable.GetString(1247738811), StringTable.GetString(1247738811), ListTemplate.BulletDefault, StringTable.GetString(1246942576), StringTable.GetString(1247146819));
		SquareBullet = RegisterBullet(StringTable.GetString(1247208862), StringTable.GetString(1247208862), ListTemplate.BulletSquare, StringTable.GetString(1246942627), StringTable.GetString(1247146768));
		ArabicNumber = RegisterNumbering(StringTable.GetString(1247136160), StringTable.GetString(1247029289), ListTemplate.NumberDefault, NumberStyle.Arabic);
		LeadingZeroNumber = RegisterNumbering(StringTable.GetString(1247609997), StringTable.GetString(1247029289), ListTemplate.NumberDefault, NumberStyle.LeadingZero);
		LowercaseLetterNumber = RegisterNumbering(StringTable.GetString(1247609872), StringTable.GetString(1247024265), ListTemplate.NumberLowercaseLetterDot, NumberStyle.LowercaseLetter);
		UppercaseLetterNumber = RegisterNumbering(StringTable.GetString(1247609862), StringTable.GetString(1247024553), ListTemplate.NumberUppercaseLetterDot, NumberStyle.UppercaseLetter);
		LowercaseRomanNumber = RegisterNumbering(StringTable.GetString(1247609934), StringTable.GetString(1247037702), ListTemplate.NumberLowercaseRomanDot, NumberStyle.LowercaseRoman);
		UppercaseRomanNumber = RegisterNumbering(StringTable.GetString(1247609916), StringTable.GetString(1247024497), ListTemplate.NumberUppercaseRomanDot, NumberStyle.UppercaseRoman);
		RegisterNumbering(StringTable.GetString(1247609962), StringTable.GetString(1247024265), ListTemplate.NumberLowercaseLetterDot, NumberStyle.LowercaseLetter);
		RegisterNumbering(StringTable.GetString(1247609944), StringTable.GetString(1247024553), ListTemplate.NumberUppercaseLetterDot, NumberStyle.UppercaseLetter);
		RegisterNumbering(StringTable.GetString(1247609890), string.Empty, ListTemplate.NumberLowercaseLetterDot, NumberStyle.LowercaseLetter);
		RegisterNumbering(StringTable.GetString(1247735484), string.Empty, ListTemplate.NumberUppercaseLetterDot, NumberStyle.UppercaseLetter);
		RegisterNumbering(StringTable.GetString(1247738838), string.Empty, ListTemplate.NumberDefault, NumberStyle.Arabic);
	}

	/// <summary>
	/// Returns the format object with the given number format.
	/// </summary>
	internal static ListStyle2 FindByNumberFormat(string fmt)
	{
		foreach (ListStyle2 info in AllFormats)
		{
			// Matching goes through StringHelper.AreEqual; null is returned when nothing matches.
			if (StringHelper.AreEqual(info.GetNumberFormat(), fmt))
				return info;
		}

		return null;
	}

	/// <summary>
	/// Returns the format object for the given name; bullets depend on the level.
	/// </summary>
	internal static ListStyle2 GetByNameAndIndex(string fmt, int defaultValue)
	{
		// One name maps to the Arabic format at any level; the other picks a bullet rotated by the
		// level; any other name yields null.
		if (fmt == StringTable.GetString(1247618092))
			return ArabicNumber;
		if (fmt == StringTable.GetString(1247618101))
			return GetBulletByIndex(defaultValue);
		return null;
	}

	/// <summary>
	/// Returns the format object that corresponds to the given list level.
	/// </summary>
	internal static ListStyle2 FromListLevel(ListLevel level)
	{
		// Bullet detection comes first, so a level whose number format or style marks it as a
		// bullet never reaches the numbering switch.
		ListStyle2 info = FromBulletFormat(level);
		if (info != null)
			return info;

		switch (level.NumberStyle)
		{
			// Ordinal, Number and OrdinalText have no format of their own and fall back to Arabic,
			// as does any style not listed.
			case NumberStyle.Arabic:
			case NumberStyle.Ordinal:
			case NumberStyle.Number:
			case NumberStyle.OrdinalText:
				return ArabicNumber;
			case NumberStyle.LeadingZero:
				return LeadingZeroNumber;
			case NumberStyle.LowercaseLetter:
				return LowercaseLetterNumber;
			case NumberStyle.LowercaseRoman:
				return LowercaseRomanNumber;
			case NumberStyle.UppercaseLetter:
				return UppercaseLetterNumber;
			case NumberStyle.UppercaseRoman:
				return UppercaseRomanNumber;
			default:
				return ArabicNumber;
		}
	}

	/// <summary>
	/// Determines whether two format objects are the same.
	/// </summary>
	internal bool IsSameAs(ListStyle2 o)
	{
		if (o == null)
			return false;

		// Identity short-circuits the field-by-field comparison.
		if ((object)this == (object)o)
			return true;

		// Display and number formats are compared with ==, while bullet font and character use
		// StringHelper.AreEqual.
		return IsBullet() == o.IsBullet()
			&& GetDisplayFormat() == o.GetDisplayFormat()
			&& GetTemplate() == o.GetTemplate()
			&& GetNumberStyle() == o.GetNumberStyle()
			&& GetNumberFormat() == o.GetNumberFormat()
			&& StringHelper.AreEqual(GetBulletFont(), o.GetBulletFont())
			&& StringHelper.AreEqual(GetBulletCharacter(), o.GetBulletCharacter());
	}

	/// <summary>
	/// Returns the bullet format that rotates with the list level.
	/// </summary>
	private static ListStyle2 GetBulletByIndex(int d)
	{
		// Levels cycle default, circle, square: level 0 gives the default bullet and level 4 gives
		// 4 % 3 = 1, the circle; a negative level leaves a negative remainder and reaches the
		// default case, returning null.
		switch (d % 3)
		{
			case 0:
				return DefaultBullet;
			case 1:
				return CircleBullet;
			case 2:
				return SquareBullet;
			default:
				return null;
		}
	}

	private static ListStyle2 FromBulletFormat(ListLevel level)
	{
		string format = level.NumberFormat;
		// The level's number format is compared against the same strings that RegisterBullet
		// received as each bullet's font.
		if (format == StringTable.GetString(1246942576))
			return DefaultBullet;
		if (format == StringTable.GetString(1247024185))
			return CircleBullet;
		if (format == StringTable.GetString(1246942627))
			return SquareBullet;

		// A Bullet or None style with no matching format still yields a bullet rotated by level
		// number; other styles return null so FromListLevel falls through to the numbering switch.
		if (level.NumberStyle == NumberStyle.Bullet || level.NumberStyle == NumberStyle.None)
			return GetBulletByIndex(level.GetLevelNumber());
		return null;
	}

	private static ListStyle2 RegisterBullet(string fmt, string displayName, ListTemplate listTemplate, string bulletFont, string bulletCharacter)
	{
		// Every bullet format gets NumberStyle.Bullet and is added to AllFormats as it is created.
		var newFormat = new ListStyle2(fmt, true, displayName, listTemplate, NumberStyle.Bullet, bulletFont, bulletCharacter);
		AllFormats.Add(newFormat);
		return newFormat;
	}

	private static ListStyle2 RegisterNumbering(string fmt, string displayName, ListTemplate listTemplate, NumberStyle numberStyle)
	{
		// Numbering formats have no bullet font or character, so both are stored as empty strings.
		var newFormat = new ListStyle2(fmt, false, displayName, listTemplate, numberStyle, string.Empty, string.Empty);
		AllFormats.Add(newFormat);
		return newFormat;
	}

	internal bool IsBullet()
	{
		return m_IsBullet;
	}

	internal string GetNumberFormat()
	{
		return m_NumberFormat;
	}

	internal string GetDisplayFormat()
	{
		return m_DisplayFormat;
	}

	internal ListTemplate GetTemplate()
	{
		return m_Template;
	}

	internal NumberStyle GetNumberStyle()
	{
		return m_NumberStyle;
	}

	internal string GetBulletFont()
	{
		return m_BulletFont;
	}

	internal string GetBulletCharacter()
	{
		return m_BulletCharacter;
	}
}

/// <summary>
/// Binary record whose first byte is a value followed by a payload.
/// </summary>
internal sealed class ByteRecord : BinaryBlobBase
{
	public ByteRecord(bool d, bool e, byte[] x) : base(BitConfig.ByteRecord, d, e, x)
	{
	}

	/// <summary>
	/// The int is cast to byte and placed before the payload, so only values 0 to 255 come back
	/// unchanged from GetFirstValue.
	/// </summary>
	public ByteRecord(bool d, int e, byte[] x) : base(BitConfig.ByteRecord, d, false, ByteUtil.Prepend(x, (byte)e))
	{
	}

	public int GetFirstValue()
	{
		// Requires at least one byte; the byte is widened to int, giving a value from 0 to 255.
		return Bytes[0];
	}

	public byte[] GetPayload()
	{
		// Taken from index 1 on, past the leading value byte.
		return ByteUtil.Slice(Bytes, 1, Bytes.Length);
	}
}

/// <summary>
/// Layout node that dispatches itself to a LayoutVisitor and reports whether its source is
/// complete.
/// </summary>
internal sealed class VisitableNode : BookmarkInfo
{
	public VisitableNode(LayoutEntity d) : base(d)
	{
	}

	/// <summary>
	/// Accepts a visitor and lets it handle the instance.
	/// </summary>
	internal override void Accept(LayoutVisitor visitor)
	{
		visitor.Visit(this);
	}

	internal bool IsFlagged()
	{
		// The source is cast through object to PixelSourceBase, so a source of any other type
		// throws InvalidCastException rather than returning false.
		return ((PixelSourceBase)(object)GetSource()).IsComplete;
	}
}

[LookupName("JSON serialization and deserialization might require types that cannot be statically analyzed and might need runtime code generation. Use System.Text.Json source generation for native AOT applications.")]
internal sealed class CollectionConverterFactory : TypeResolverBase
{
	[ResourceKey("JSON serialization and deserialization might require types that cannot be statically analyzed. Use the overload that takes a JsonTypeInfo or JsonSerializerContext, or make sure all of the required types are preserved.")]
	public CollectionConverterFactory()
	{
	}
	/// <summary>
	/// Shared instances returned only when the requested type is exactly IDictionary, IEnumerable
	/// or IList; other non-generic types get a new converter from CreateConverter.
	/// </summary>
	private static readonly NonGenericDictionarySerializer<IDictionary> DictionaryConverter = new NonGenericDictionarySerializer<IDictionary>();
	private static readonly EnumerableListWriter<IEnumerable> EnumerableConverter = new EnumerableListWriter<IEnumerable>();
	private static readonly ListSerializer<IList> ListConverter = new ListSerializer<IList>();

	public override bool CanConvert(Type type)
	{
		// Any type implementing non-generic IEnumerable is accepted, which covers arrays and all
		// generic collections.
		return typeof(IEnumerable).IsAssignableFrom(type);
	}

	[Metadata("ReflectionAnalysis", "IL2026:RequiresUnreferencedCode", Label = "The ctor is marked RequiresUnreferencedCode.")]
	public override ValueConverter2 CreateConverter(Type type, SerializationContext options)
	{
		Type readerType;
		Type keyType = null;
		Type valueType = null;

		// Arrays are handled first: rank above one goes to ArrayConverterFactory, while a
		// single-dimensional int[] becomes ArrayCollectionCodec<int[], int>.
		if (type.IsArray)
		{
			if (type.GetArrayRank() > 1)
				return ArrayConverterFactory.CreateConverter(type, null);

			readerType = typeof(ArrayCollectionCodec<,>);
			valueType = type.GetElementType();
		}
		else
		{
			Type interfaceType;
			// Branch order matters because a type can pass several tests: concrete List<> and
			// Dictionary<,> bases come before their interfaces, dictionaries before IEnumerable<>,
			// and ISet<> before ICollection<>, so the most specific serializer wins.
			if ((interfaceType = AssemblyTypeNames.GetCompatibleGenericBaseClass(type, typeof(List<>))) != null)
			{
				readerType = typeof(ListOfTSerializer<,>);
				valueType = interfaceType.GetGenericArguments()[0];
			}
			else if ((interfaceType = AssemblyTypeNames.GetCompatibleGenericBaseClass(type, typeof(Dictionary<,>))) != null)
			{
				Type[] args = interfaceType.GetGenericArguments();
				readerType = typeof(DictionaryOfTSerializer<,,>);
				keyType = args[0];
				valueType = args[1];
			}
			else if (AssemblyTypeNames.IsImmutableDictionaryType(type))
			{
				Type[] args = type.GetGenericArguments();
				readerType = typeof(ImmutableDictionarySerializer<,,>);
				keyType = args[0];
				valueType = args[1];
			}
			else if ((interfaceType = AssemblyTypeNames.GetCompatibleGenericInterface(type, typeof(IDictionary<,>))) != null)
			{
				Type[] args = interfaceType.GetGenericArguments();
				readerType = typeof(DictionarySerializer<,,>);
				keyType = args[0];
				valueType = args[1];
			}
			else if ((interfaceType = AssemblyTypeNames.GetCompatibleGenericInterface(type, typeof(IReadOnlyDictionary<,>))) != null)
			{
				Type[] args = interfaceType.GetGenericArguments();
				readerType = typeof(ReadOnlyDictionarySerializer<,,>);
				keyType = args[0];
				valueType = args[1];
			}
			else if (AssemblyTypeNames.IsImmutableEnumerableType(type))
			{
				readerType = typeof(ImmutableEnumerableSerializer<,>);
				valueType = type.GetGenericArguments()[0];
			}
			else if ((interfaceType = AssemblyTypeNames.GetCompatibleGenericInterface(type, typeof(IList<>))) != null)
			{
				readerType = typeof(ListInterfaceSerializer<,>);
				valueType = interfaceType.GetGenericArguments()[0];
			}
			else if ((interfaceType = AssemblyTypeNames.GetCompatibleGenericInterface(type, typeof(ISet<>))) != null)
			{
				readerType = typeof(SetValueWriter<,>);
				valueType = interfaceType.GetGenericArguments()[0];
			}
			else if ((interfaceType = AssemblyTypeNames.GetCompatibleGenericInterface(type, typeof(ICollection<>))) != null)
			{
				readerType = typeof(ListCollector2<,>);
				valueType = interfaceType.GetGenericArguments()[0];
			}
			else if ((interfaceType = AssemblyTypeNames.GetCompatibleGenericBaseClass(type, typeof(Stack<>))) != null)
			{
				readerType = typeof(StackSerializer<,>);
				valueType = interfaceType.GetGenericArguments()[0];
			}
			else if ((interfaceType = AssemblyTypeNames.GetCompatibleGenericBaseClass(type, typeof(Queue<>))) != null)
			{
				readerType = typeof(QueueCollector<,>);
				valueType = interfaceType.GetGenericArguments()[0];
			}
			else if ((interfaceType = AssemblyTypeNames.GetCompatibleGenericBaseClass(type, typeof(ConcurrentStack<>))) != null)
			{
				readerType = typeof(ConcurrentStackSerializer<,>);
				valueType = interfaceType.GetGenericArguments()[0];
			}
			else if ((interfaceType = AssemblyTypeNames.GetCompatibleGenericBaseClass(type, typeof(ConcurrentQueue<>))) != null)
			{
				readerType = typeof(ConcurrentQueueSerializer<,>);
				valueType = interfaceType.GetGenericArguments()[0];
			}
			else if ((interfaceType = AssemblyTypeNames.GetCompatibleGenericInterface(type, typeof(IEnumerable<>))) != null)
			{
				readerType = typeof(EnumerableOfTSerializer<,>);
				valueType = interfaceType.GetGenericArguments()[0];
			}
			else if (typeof(IDictionary).IsAssignableFrom(type))
			{
				if (type == typeof(IDictionary))
					return DictionaryConverter;

				readerType = typeof(NonGenericDictionarySerializer<>);
			}
			else if (typeof(IList).IsAssignableFrom(type))
			{
				if (type == typeof(IList))
					return ListConverter;

				readerType = typeof(ListSerializer<>);
			}
			else if (ImmutableTypeResolver.IsImmutableCollectionType(type))
			{
				readerType = typeof(StackOrQueueSerializer<>);
			}
			else
			{
				if (type == typeof(IEnumerable))
					return EnumerableConverter;

				readerType = typeof(EnumerableListWriter<>);
			}
		}

		// Now take the collection type description (which is almost but not always an instance of a generic type definition), create
		// a concrete type and instantiate it.
		int numGenericArgs = readerType.GetGenericArguments().Length;
		// Converter types carry one, two or three type parameters: collection only; collection and
		// element; or collection, key and value. For Dictionary<string, int> the result is
		// DictionaryOfTSerializer<Dictionary<string, int>, string, int>.
		Type elementType;
		if (numGenericArgs == 1)
		{
			elementType = readerType.MakeGenericType(new Type[] { type });
		}
		else if (numGenericArgs == 2)
		{
			DelegateFactories.EnsureNotNull(valueType);

			elementType = readerType.MakeGenericType(new Type[] { type, valueType });
		}
		else
		{
			DelegateFactories.EnsureNotNull(valueType);
			DelegateFactories.EnsureNotNull(keyType);

			elementType = readerType.MakeGenericType(new Type[] { type, keyType, valueType });
		}

		// Instantiated through a public instance constructor with no arguments, then cast to
		// ValueConverter2.
		return (ValueConverter2)Activator.CreateInstance(
			elementType,
			BindingFlags.Instance | BindingFlags.Public,
			binder: null,
			args: null,
			culture: null);
	}
}

/// <summary>
/// Passes a property to every holder in the list.
/// </summary>
internal static class ListenerBroadcaster
{
	internal static void NotifyAll(string d, IList<IPathHolder> e, AttributeWriter2 x)
	{
		// Each holder receives the same name and writer, in list order; an empty list does
		// nothing.
		foreach (IPathHolder y in e)
		{
			y.SetProperty(d, x);
		}
	}
}

/// <summary>
/// Exception with only the two basic constructors; it adds no state of its own.
/// </summary>
internal class ConversionException : Exception
{
	public ConversionException()
	{
	}
	public ConversionException(string message) : base(message)
	{
	}
}
