/*
 * A lazily created single instance holds a current 64-bit registry and a current 32-bit registry,
 * each given a named handler of kind 0 or 1 at construction. Each is also recorded in a list.
 * GetInstance builds the instance on first use through Lazy, whose default mode is thread-safe.
 * The setters replace only the current tables.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ZenviNor
{
	internal sealed class TableRegistry
	{
		private SetRegistry<ulong> longTable;

		private SetRegistry<uint> intTable;

		private readonly List<SetRegistry<ulong>> longTables;

		private readonly List<SetRegistry<uint>> intTables;

		private TableRegistry()
		{
			longTables = new List<SetRegistry<ulong>>();
			intTables = new List<SetRegistry<uint>>();
			longTable = new SetRegistry<ulong>();
			longTable.SetHandler(ResourceStrings2.GetString(-923272931), (FormatHandler4)0);
			intTable = new SetRegistry<uint>();
			intTable.SetHandler(ResourceStrings2.GetString(-923272466), (FormatHandler4)1);
			// The lists hold only these initial tables; SetLongTable and SetIntTable do not add to
			// them.
			longTables.Add(longTable);
			intTables.Add(intTable);
		}

		/// <summary>
		/// The factory delegate calls Create on the nested holder's single instance, which runs the
		/// private constructor.
		/// </summary>
		private static readonly Lazy<TableRegistry> instance = new Lazy<TableRegistry>(new Func<TableRegistry>(InstanceHolder.Instance.Create));

		public SetRegistry<ulong> GetLongTable()
		{
			return longTable;
		}

		public void SetLongTable(SetRegistry<ulong> value)
		{
			longTable = value;
		}

		public SetRegistry<uint> GetIntTable()
		{
			return intTable;
		}

		public void SetIntTable(SetRegistry<uint> value)
		{
			intTable = value;
		}

		public static TableRegistry GetInstance()
		{
			return instance.Value;
		}

		[Serializable]
		private sealed class InstanceHolder
		{
			public static readonly InstanceHolder Instance = new InstanceHolder();

			internal TableRegistry Create()
			{
				return new TableRegistry();
			}
		}
	}
}
