/*
 * Describes a two-character tag with its value type and an enabled flag. The public constructor
 * validates its input and derives a numeric key. The private parameterless constructor leaves
 * every field at its default.
 */
using System;

[Configuration(FormatKind.Binary)]
internal sealed class TagDescriptor
{
	private int m_codeKey;

	private string m_tag;

	private Type m_valueType;

	private bool m_isEnabled;

	[Serialized]
	public int CodeKey
	{
		get
		{
			return m_codeKey;
		}
		private set
		{
			m_codeKey = value;
		}
	}

	[Serialized]
	public string Tag
	{
		get
		{
			return m_tag;
		}
		private set
		{
			m_tag = value;
		}
	}

	[Serialized]
	public Type ValueType
	{
		get
		{
			return m_valueType;
		}
		private set
		{
			m_valueType = value;
		}
	}

	[Serialized]
	public bool IsEnabled
	{
		get
		{
			return m_isEnabled;
		}
		private set
		{
			m_isEnabled = value;
		}
	}

	public TagDescriptor(string tagName, Type type, bool passCount)
	{
		if (string.IsNullOrEmpty(tagName))
		{
			throw new ArgumentException(StringTable.GetString(1523034400));
		}
		// Input that is non-empty but not exactly two characters, such as "A" or "ABC", is
		// rejected.
		if (tagName.Length != 2)
		{
			throw new ArgumentException(StringTable.GetString(1523034389), StringTable.GetString(1523034370));
		}
		if (type == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1523034615));
		}
		// The first character goes in the high byte and the second in the low byte, so "AB" gives
		// 65 * 256 + 66 = 16706.
		CodeKey = (tagName[0] << 8) + tagName[1];
		Tag = tagName;
		ValueType = type;
		IsEnabled = passCount;
	}

	[DefaultConstructor]
	private TagDescriptor()
	{
	}
}
