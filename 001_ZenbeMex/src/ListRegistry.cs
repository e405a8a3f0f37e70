/*
 * Keeps, for each UpdateQueueKind, a lazily created list of ITypeReporter callbacks, stored in an
 * array indexed by the enum value. AddUnique refuses a callback whose reported type is already in
 * that kind's list and returns false. ReleaseAll calls Refresh on every callback of a kind but
 * leaves the list as it is.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed class ListRegistry
{
	/// <summary>
	/// Array size used for lists, taken from the enum size that ReflectionHelper returns.
	/// </summary>
	private static readonly int KindCount = ReflectionHelper.GetEnumSize(typeof(UpdateQueueKind), 3);

	private readonly object[] lists = new object[KindCount];

	public ListRegistry()
	{
	}

	internal bool AddUnique(UpdateQueueKind type, ITypeReporter callback)
	{
		List<ITypeReporter> list = GetList(type);
		if (list == null)
		{
			list = new List<ITypeReporter>();
			SetList(type, list);
		}
		else
		{
			foreach (ITypeReporter item in list)
			{
				if (callback.GetReportedType() == item.GetReportedType())
				{
					return false;
				}
			}
		}
		list.Add(callback);
		return true;
	}

	internal void ReleaseAll(UpdateQueueKind type)
	{
		IList<ITypeReporter> list = GetList(type);
		if (list == null)
		{
			return;
		}
		foreach (ITypeReporter item in list)
		{
			item.Refresh();
		}
	}

	private List<ITypeReporter> GetList(UpdateQueueKind type)
	{
		return (List<ITypeReporter>)lists[(int)type];
	}

	private void SetList(UpdateQueueKind type, List<ITypeReporter> callbacks)
	{
		lists[(int)type] = callbacks;
	}
}
