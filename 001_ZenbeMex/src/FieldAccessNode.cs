/*
 * Holds a reflected field, the object it is read from and an optional operand node, and passes
 * kind 18 to the base constructor. Public constructors set the field and instance, and then the
 * operand when one is given; CopyFrom and Clone copy this state.
 */
using System;
using System.Reflection;

internal sealed class FieldAccessNode : kxs
{
	private object instance;

	private FieldInfo field;

	private kxs operand;

	public FieldAccessNode(FieldInfo field, object instance)
		: this()
	{
		SetField(field);
		SetInstance(instance);
	}

	public FieldAccessNode(FieldInfo field, object instance, kxs operand)
		: this(field, instance)
	{
		SetOperand(operand);
	}

	private FieldAccessNode()
		: base(18)
	{
	}

	public object GetInstance()
	{
		return instance;
	}

	private void SetInstance(object value)
	{
		instance = value;
	}

	public FieldInfo GetField()
	{
		return field;
	}

	private void SetField(FieldInfo value)
	{
		field = value;
	}

	public kxs GetOperand()
	{
		return operand;
	}

	private void SetOperand(kxs value)
	{
		operand = value;
	}

	public override ValueNode CopyFrom(ValueNode other)
	{
		// This runs before the kind check, so a non-18 source still changes this node before the
		// exception.
		dqyd(other.dqyc());
		if (other.dqyb() == 18)
		{
			// Only the instance and field are taken here; the operand stays as it was, unlike in
			// Clone.
			FieldAccessNode obj = (FieldAccessNode)(object)other;
			SetInstance(obj.GetInstance());
			SetField(obj.GetField());
		}
		else
		{
			throw new ArgumentOutOfRangeException();
		}
		return this;
	}

	public override ValueNode Clone()
	{
		FieldAccessNode obj = new FieldAccessNode();
		obj.SetInstance(GetInstance());
		obj.SetField(GetField());
		obj.SetOperand(GetOperand());
		obj.dqyd(dqyc());
		return obj;
	}
}
