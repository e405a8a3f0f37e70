/*
 * A value node of node type 18 that carries a reflected field, the value read from it and an
 * optional link to a following node. The public constructors set the field and value, and the
 * three-argument one also sets the next node. CopyFrom and Clone duplicate these references into
 * another node.
 */
using System;
using System.Reflection;

internal sealed class FieldValueNode : UnsupportedValueNode
{
	private object fieldValue;

	private FieldInfo fieldInfo;

	private UnsupportedValueNode nextNode;

	public FieldValueNode(FieldInfo fieldInfo, object fieldValue) : this()
	{
		this.SetFieldInfo(fieldInfo);
		this.SetFieldValue(fieldValue);
	}

	public FieldValueNode(FieldInfo fieldInfo, object fieldValue, UnsupportedValueNode nextNode) : this(fieldInfo, fieldValue)
	{
		this.SetNextNode(nextNode);
	}

	private FieldValueNode() : base(18)
	{
	}

	public object GetFieldValue()
	{
		return this.fieldValue;
	}

	private void SetFieldValue(object value)
	{
		this.fieldValue = value;
	}

	public FieldInfo GetFieldInfo()
	{
		return this.fieldInfo;
	}

	private void SetFieldInfo(FieldInfo value)
	{
		this.fieldInfo = value;
	}

	public UnsupportedValueNode GetNextNode()
	{
		return this.nextNode;
	}

	private void SetNextNode(UnsupportedValueNode value)
	{
		this.nextNode = value;
	}

	public override ValueNode CopyFrom(ValueNode source)
	{
		// The owner is taken before the type check, so a source of another type still changes the
		// owner before ArgumentOutOfRangeException is thrown; the next node is not copied.
		this.SetOwner(source.GetOwner());
		bool flag = source.GetNodeType() == 18;
		if (flag)
		{
			FieldValueNode other = (FieldValueNode)source;
			this.SetFieldValue(other.GetFieldValue());
			this.SetFieldInfo(other.GetFieldInfo());
		}
		else
		{
			throw new ArgumentOutOfRangeException();
		}
		return this;
	}

	public override ValueNode Clone()
	{
		FieldValueNode copy = new FieldValueNode();
		copy.SetFieldValue(this.GetFieldValue());
		copy.SetFieldInfo(this.GetFieldInfo());
		// Unlike CopyFrom, Clone carries the next-node link; both nodes then refer to the same
		// next node and field value.
		copy.SetNextNode(this.GetNextNode());
		copy.SetOwner(this.GetOwner());
		return copy;
	}
}
