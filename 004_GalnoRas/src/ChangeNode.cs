/*
 * Records one timed node in a tree of changes, with tick marks, a level and rank, a source line,
 * formatted detail strings and child nodes. The children and details lists are created on first
 * add, so they stay null until then. XmlSerializer writes only the public properties Operation,
 * Latency, Level, Details and Children; the values behind the get/set method pairs are not
 * written. Elapsed figures are measured from EndTicks, so it has to be set before Latency or
 * AddDetail give meaningful results.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>Used in C# with debug class for logging.</summary>
[XmlType("L")]
internal sealed class ChangeNode
{
	private long startTicks;

	private Type valueType;

	private LayoutFlags operation;

	private int level;

	private long endTicks;

	private long spanTicks;

	private int rank;

	private TxtLine source;

	private List<string> details;

	private List<ChangeNode> children;

	private bool isSkipped;

	public void AddChild(ChangeNode child)
	{
		bool flag = this.children == null;
		if (flag)
		{
			this.children = new List<ChangeNode>();
		}
		this.children.Add(child);
	}

	/// <summary>
	/// Null or empty labels are dropped. Each entry is the label, a space, then the milliseconds
	/// from EndTicks to value.
	/// </summary>
	public void AddDetail(string str, long value)
	{
		bool flag = string.IsNullOrEmpty(str);
		if (!flag)
		{
			bool flag2 = this.details == null;
			if (flag2)
			{
				this.details = new List<string>(1);
			}
			string item = string.Format("{0} {1}", str, this.GetElapsed(value));
			this.details.Add(item);
		}
	}

	public long StartTicks()
	{
		return this.startTicks;
	}

	public void StartTicks(long ticks)
	{
		this.startTicks = ticks;
	}

	public Type ValueType()
	{
		return this.valueType;
	}

	public void ValueType(Type type)
	{
		this.valueType = type;
	}

	[XmlAttribute("Operation")]
	public LayoutFlags Operation
	{
		get
		{
			return this.operation;
		}
		set
		{
			this.operation = value;
		}
	}

	/// <summary>Gets / sets the latency.</summary>
	/// <value>The latency.</value>
	[XmlAttribute("Latency")]
	public decimal Latency
	{
		// Derived on every read as the milliseconds from EndTicks to SpanTicks.
		get
		{
			return this.GetElapsed(this.SpanTicks());
		}
		// The setter discards its input, so reading XML back leaves the tick fields unchanged.
		set
		{
		}
	}

	[XmlAttribute]
	public int Level
	{
		get
		{
			return this.level;
		}
		set
		{
			this.level = value;
		}
	}

	public long EndTicks()
	{
		return this.endTicks;
	}

	public void EndTicks(long ticks)
	{
		this.endTicks = ticks;
	}

	public long SpanTicks()
	{
		return this.spanTicks;
	}

	public void SpanTicks(long ticks)
	{
		this.spanTicks = ticks;
	}

	public int Rank()
	{
		return this.rank;
	}

	public void Rank(int value)
	{
		this.rank = value;
	}

	public TxtLine Source()
	{
		return this.source;
	}

	public void Source(TxtLine txtLine)
	{
		this.source = txtLine;
	}

	[XmlArray("M")]
	[XmlArrayItem(typeof(string), ElementName = "s")]
	public List<string> Details
	{
		get
		{
			return this.details;
		}
		set
		{
			this.details = value;
		}
	}

	[XmlArray("Ch")]
	public List<ChangeNode> Children
	{
		get
		{
			return this.children;
		}
		set
		{
			this.children = value;
		}
	}

	public bool IsSkipped()
	{
		return this.isSkipped;
	}

	public void IsSkipped(bool flag)
	{
		this.isSkipped = flag;
	}

	/// <summary>
	/// For example, ticks 30000 with EndTicks 10000 passes 20000 ticks to Util.ToMilliseconds.
	/// </summary>
	private decimal GetElapsed(long ticks)
	{
		return Util.ToMilliseconds(ticks - this.EndTicks());
	}

	/// <summary>
	/// For example, a ValueType named Block at Level 3 gives "B3".
	/// </summary>
	public override string ToString()
	{
		return string.Format("{0}{1}", this.ValueType().Name[0], this.Level);
	}
}
