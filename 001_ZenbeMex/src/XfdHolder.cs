/*
 * Holds one CellItem reference, marked with LinkAttribute, that is set at construction and can be
 * replaced later.
 */
using ZenbeMex.XAttr;

internal sealed class XfdHolder
{
	[LinkAttribute]
	private CellItem m_itsAbstractLvl;

	internal XfdHolder(CellItem value)
	{
		SetValue(value);
	}

	internal CellItem GetValue()
	{
		return m_itsAbstractLvl;
	}

	internal void SetValue(CellItem value)
	{
		m_itsAbstractLvl = value;
	}
}
