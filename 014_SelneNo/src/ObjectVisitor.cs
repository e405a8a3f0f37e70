/*
 * Routes each visited object either to the owner's dccx handler or onto the context's cache stack.
 * A flagged KeyHolder is first resolved through the event sink by its dqhf key. A CommandGroup is
 * executed instead of stored. Flagged lists and ByteText values go to dccx. Everything else is
 * pushed, with ByteText and KeyHolder pushed as their svx() result.
 */
using System;
using System.Collections.Generic;

[ConfigurationAttribute(FormatKind.Full)]
internal sealed class ObjectVisitor
{
	[SerializedAttribute]
	private LoadContext2 context;

	[DefaultConstructorAttribute]
	private protected ObjectVisitor()
	{
	}

	public ObjectVisitor(LoadContext2 context)
	{
		if (context == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522693035));
		}

		this.context = context;
	}

	public void Visit(object value, bool addOnlyPrimitives)
	{
		if (value == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522693020));
		}

		KeyHolder holder = value as KeyHolder;

		if (holder != null)
		{
			TryAddToStack(holder);
			return;
		}

		if (TryAddDataObject(value, addOnlyPrimitives))
		{
			return;
		}

		AddToStack(value);
	}

	void TryAddToStack(KeyHolder holder)
	{
		// A holder with neither dqso nor dqhg is pushed as itself. Otherwise it is resolved, and a
		// key the sink can't find throws.
		if (!holder.dqso && !holder.dqhg)
		{
			AddToStack(holder);
			return;
		}

		object o;

		if (!context.GetEventSink().cifp(holder.dqhf, out o))
		{
			throw new ApplicationException(string.Format(StringTable.GetString(1522692993), holder.dqhf));
		}

		// The resolved object is pushed when it is null or dqhg is set. It is also pushed when it
		// isn't handled as data with addOnlyPrimitives forced true.
		if (o == null || holder.dqhg || !TryAddDataObject(o, true))
		{
			AddToStack(o);
		}
	}

	bool TryAddDataObject(object obj, bool addOnlyPrimitives)
	{
		CommandGroup group = obj as CommandGroup;

		if (group != null)
		{
			group.Execute();
			return true;
		}

		ObjectArrayList list = obj as ObjectArrayList;

		if (list != null)
		{
			// A list is handed on only when dqso is set and either addOnlyPrimitives is true or
			// the list is not read-only. Otherwise the method returns false and the list gets
			// pushed.
			if (list.dqso && (addOnlyPrimitives || !list.IsReadOnly()))
			{
				context.GetOwner().dccx((IEnumerable<object>)list, false);
				return true;
			}
		}
		else
		{
			ByteText text = obj as ByteText;

			if (text != null)
			{
				if (text.dqso)
				{
					context.GetOwner().dccx(text);
					return true;
				}
			}
		}
		return false;
	}

	void AddToStack(object value)
	{
		if (value is ByteText || value is KeyHolder)
		{
			context.GetCache().Push((value as DataNode).svx());
		}
		else
		{
			context.GetCache().Push(value);
		}
	}
}
