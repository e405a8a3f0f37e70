/*
 * Keeps one ValueCodeBase node and one flag word per code, with both arrays sized to the
 * resolver's property count plus one. Three independent bits in each flag word record marked
 * (0x1), expanded (0x2) and hidden (0x4). ToString lists only the codes that have a node, naming
 * each through the resolver.
 */
using System.Text;

internal sealed class StyleScope
{
	private ValueCodeBase[] nodes;

	private short[] flags;

	private StyleResolver resolver;

	/// <summary>
	/// Initializes a new instance of the <see cref="StyleScope" /> class.
	/// </summary>
	/// <param name="huffTable">The huff table.</param>
	internal StyleScope(StyleResolver huffTable)
	{
		this.resolver = huffTable;
		// For example, a property count of 10 gives arrays of 11, so codes 0 to 10 are valid; any
		// other code throws IndexOutOfRangeException.
		int length = huffTable.GetPropertyCount() + 1;
		this.nodes = new ValueCodeBase[length];
		this.flags = new short[length];
	}

	/// <summary>
	/// 获取指定代码所对应的编码节点
	/// </summary>
	/// <param name="code">
	/// 代码
	/// </param>
	/// <returns>
	/// 节点
	/// </returns>
	public ValueCodeBase GetNode(int code)
	{
		return nodes[code];
	}

	/// <summary>
	/// 设置指定代码所对应的编码节点
	/// </summary>
	/// <param name="code">
	/// 代码
	/// </param>
	/// <param name="node">
	/// 节点
	/// </param>
	public void SetNode(int code, ValueCodeBase node)
	{
		nodes[code] = node;
	}

	public bool IsMarked(int code)
	{
		return (flags[code] & 0x1) != 0;
	}

	public void SetMarked(int code, bool value)
	{
		if (value)
		{
			flags[code] |= 0x1;
		}
		else
		{
			// Clearing with the complement removes only this bit and leaves the expanded and
			// hidden bits as they were.
			flags[code] &= ~0x1;
		}
	}

	public bool IsExpanded(int code)
	{
		return (flags[code] & 0x2) != 0;
	}

	public void SetExpanded(int code, bool value)
	{
		if (value)
		{
			flags[code] |= 0x2;
		}
		else
		{
			flags[code] &= ~0x2;
		}
	}

	public bool IsHidden(int code)
	{
		return (flags[code] & 0x4) != 0;
	}

	public void SetHidden(int code, bool value)
	{
		if (value)
		{
			flags[code] |= 0x4;
		}
		else
		{
			flags[code] &= ~0x4;
		}
	}

	public override string ToString()
	{
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < nodes.Length; i++)
		{
			ValueCodeBase node = nodes[i];
			// Null slots are skipped, and a marked node gets an extra suffix before the entry
			// terminator.
			if (node != null)
			{
				sb.Append(resolver.GetNameByIndex(i));
				sb.Append(StringTable.GetString(1522944547));
				sb.Append(node);
				if (IsMarked(i))
				{
					sb.Append(StringTable.GetString(1522948274));
				}
				sb.Append(StringTable.GetString(1522944554));
			}
		}
		return sb.ToString();
	}
}
