/// <summary>
/// Stores a default into an attribute map only when the key is absent. For key 1160 missing from
/// the own format, the default becomes 720, unless the inherited format already holds 720, in which
/// case nothing is stored.
/// </summary>
internal sealed class AttributeDefaultSetter : AttributeSetterBase
{
	private readonly ParagraphFormatData2 m_ownFormat;
	private readonly ParagraphFormatData2 m_inheritedFormat;

	internal AttributeDefaultSetter(ParagraphFormatData2 ownFormat, ParagraphFormatData2 inheritedFormat)
	{
		m_ownFormat = ownFormat;
		m_inheritedFormat = inheritedFormat;
	}

	public void ApplyDefaultAttribute(PropertyMap attributes, int key, object value)
	{
		if (attributes.HasKey(key))
			return;

		if (key == 1160 && !m_ownFormat.HasKey(key))
		{
			if ((int)m_inheritedFormat.GetValueOrDefault(1160) == 720)
			{
				attributes.Remove(key);
				return;
			}
			value = 720;
		}

		attributes[key] = value;
	}
}
