/*
 * Wraps a paragraph's structure node together with its parent node and a drawing element. Layout
 * questions are answered by reading the source: its nesting level, whether it is outdented or
 * numbered, its cached style and the run it holds, if any. Child elements stay null until
 * SetChildren supplies them.
 */
using System.Collections.Generic;

internal sealed class ParagraphNode : hfv, IIntValueHolder {
	private DocumentNode3 parentNode;

	private List<DrawingElement> children;

	private qln style;

	[ZenbeMex.XAttr.xzi]
	private IStructureNode source;

	internal ParagraphNode(IStructureNode source, DocumentNode3 parent, DrawingElement element) : base(source.fjsg, element)
	{
		ParentNode = parent;
		this.source = source;
		bqtm = source.bpxt();
	}

	internal bool IsEmptyParagraph()
	{
		return GetSource().apzm().azwk().ydt();
	}

	public int Level
	{
		get
		{
			return ((IIntValueHolder)GetSource().ajlu()).Level;
		}
		// The setter ignores the value; Level always comes from the source, and the cast throws if
		// ajlu() isn't an IIntValueHolder.
		set
		{
		}
	}

	internal bool IsOutdented()
	{
		return Level < 0;
	}

	internal bool ShouldNumber()
	{
		if (Level != 0)
		{
			return false;
		}
		if (!Style().bmrq())
		{
			return false;
		}
		return !ozq.dgzk((fmr)GetSource().apzm());
	}

	internal DocumentNode3 ParentNode
	{
		get
		{
			return parentNode;
		}
		private set
		{
			parentNode = value;
		}
	}

	internal qln Style()
	{
		// The style is built once from bpxr() and cached, so later calls return the same instance.
		if (style == null)
		{
			style = qln.dqfd(GetSource().bpxr());
		}
		return style;
	}

	internal pss AsRun()
	{
		return GetSource().ajlu() as pss;
	}

	internal IStructureNode GetSource()
	{
		return source;
	}

	internal List<DrawingElement> GetChildren()
	{
		return children;
	}

	internal void SetChildren(List<DrawingElement> children)
	{
		this.children = children;
	}
}
