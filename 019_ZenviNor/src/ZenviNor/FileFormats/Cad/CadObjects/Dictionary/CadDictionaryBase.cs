/*
 * Provides a dictionary object whose entries are kept in two parallel lists, EntryNames and
 * EntrySoftOwners, matched by index. Each soft owner pairs a group code with a string value.
 * Lookups go through TryGetValue, which the indexer also uses. RemoveByValue deletes matching
 * entries from both lists together.
 */
using ZenviNor.FileFormats.Cad.CadConsts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenviNor.FileFormats.Cad.CadObjects.Dictionary
{
	[global::System.Runtime.InteropServices.ComVisible(false)]
	public abstract class CadDictionaryBase : CadBaseObject
	{
		private short hardOwnerFlag;

		private short cloningFlag;

		/// <summary>
		/// entryNames[i] names the entry whose code and value sit at entrySoftOwners[i], so
		/// additions and removals must touch both lists at the same index.
		/// </summary>
		private List<string> entryNames;

		private List<global::System.Collections.Generic.KeyValuePair<CadEntityAttribute, string>> entrySoftOwners;

		[CadShort(CadEntityAttribute.Cad280, CadParameterType.MustHave, "AcDbDictionary")]
		public short HardOwnerFlag
		{
			get
			{
				return hardOwnerFlag;
			}
			set
			{
				hardOwnerFlag = value;
			}
		}

		[CadShort(CadEntityAttribute.Cad281, CadParameterType.MustHave, "AcDbDictionary")]
		public short CloningFlag
		{
			get
			{
				return cloningFlag;
			}
			set
			{
				cloningFlag = value;
			}
		}

		public List<string> EntryNames
		{
			get
			{
				return entryNames;
			}
			set
			{
				entryNames = value;
			}
		}

		public List<global::System.Collections.Generic.KeyValuePair<CadEntityAttribute, string>> EntrySoftOwners
		{
			get
			{
				return entrySoftOwners;
			}
			set
			{
				entrySoftOwners = value;
			}
		}

		/// <summary>
		/// Read-only: an absent key throws KeyNotFoundException, while TryGetValue returns false
		/// instead.
		/// </summary>
		public string this[string key]
		{
			get
			{
				if (TryGetValue(key, out string value))
				{
					return value;
				}
				throw new global::System.Collections.Generic.KeyNotFoundException();
			}
		}

		public CadDictionaryBase()
		{
			EntryNames = new List<string>();
			EntrySoftOwners = new List<global::System.Collections.Generic.KeyValuePair<CadEntityAttribute, string>>();
		}

		public bool TryGetValue(string key, out string value)
		{
			// The out overload overwrites attr, so this initial value is never seen, and the code
			// found is dropped.
			CadEntityAttribute attr = CadEntityAttribute.Cad000;
			return TryGetValue(key, out attr, out value);
		}

		public bool TryGetValue(string key, out CadEntityAttribute attr, out string value)
		{
			// A null key throws before any search, so even an empty dictionary rejects null.
			if (key == null)
			{
				throw new ArgumentNullException("key");
			}
			value = null;
			attr = CadEntityAttribute.Cad000;
			global::System.Collections.Generic.KeyValuePair<CadEntityAttribute, string> keyValuePair;
			// This is a linear scan in list order, so with duplicate names the first match wins.
			for (int i = 0; i < EntryNames.Count; i++)
			{
				if (EntryNames[i] != key)
				{
					continue;
				}
				keyValuePair = EntrySoftOwners[i];
				attr = keyValuePair.Key;
				keyValuePair = EntrySoftOwners[i];
				value = keyValuePair.Value;
				return true;
			}
			return false;
		}

		public void RemoveByValue(string value)
		{
			int i;
			List<int> list = new List<int>();
			for (i = 0; i < EntrySoftOwners.Count; i++)
			{
				if (EntrySoftOwners[i].Value == value)
				{
					list.Add(i);
				}
			}
			// Indices were collected in ascending order, so removing from the highest first keeps
			// the rest valid. For example, with matches at 1 and 3, removing 1 first would shift
			// the second match to index 2.
			list.Reverse();
			foreach (int num in list)
			{
				EntryNames.RemoveAt(num);
				EntrySoftOwners.RemoveAt(num);
			}
		}
	}
}
