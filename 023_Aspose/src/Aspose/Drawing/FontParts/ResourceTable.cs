using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Aspose.Drawing.FontParts
{
	#region Class ResourceTable
	internal sealed partial class ResourceTable : ColorInfo
	{
		#region Fields
		/// <summary>
		/// Combined handler list; changed only through the compare-and-swap loops below, so adding
		/// or removing handlers needs no lock.
		/// </summary>
		private EventHandler nameChanged;
		private EntrySet nrset;
		private Hashtable dict;
		#endregion

		#region Constructors and Destructors
		internal ResourceTable(RecordInfo2 parent, FontContext2 base_) : base(parent, base_)
		{
			this.nrset = new EntrySet();
			this.dict = new Hashtable();
		}

		/// <summary>
		/// This constructor leaves nrset unassigned; ReadEntries creates it.
		/// </summary>
		internal ResourceTable(RenderNode parent, uint quad, uint offset, uint size) : base(parent, quad, offset, size)
		{
			this.dict = new Hashtable();
		}
		#endregion

		#region Events
		internal void AddChangedHandler(EventHandler value)
		{
			EventHandler nameEvent;
			EventHandler compareEvent = this.nameChanged;
			do
			{
				nameEvent = compareEvent;
				EventHandler combinedEvent = (EventHandler)Delegate.Combine(nameEvent, value);
				// The swap succeeds only if no other thread replaced the field since it was read;
				// otherwise the loop retries with the newer value.
				compareEvent = System.Threading.Interlocked.CompareExchange(ref this.nameChanged, combinedEvent, nameEvent);
			}
			while ((object)compareEvent != (object)nameEvent);
		}

		internal void RemoveChangedHandler(EventHandler value)
		{
			EventHandler nameEvent;
			EventHandler compareEvent = this.nameChanged;
			do
			{
				nameEvent = compareEvent;
				// Removing a handler that is not registered leaves the list unchanged.
				EventHandler subsetEvent = nameEvent - value;
				compareEvent = System.Threading.Interlocked.CompareExchange(ref this.nameChanged, subsetEvent, nameEvent);
			}
			while ((object)compareEvent != (object)nameEvent);
		}
		#endregion

		#region Protected and Internal Methods
		// Fills in the table, using the underlying byte stream in the specified
		// reader object.
		// @param br The object to use for interpreting the underlying byte
		// stream as a table.

		internal override void ReadEntries(DataReader br)
		{
			br.d((long)v());
			// The first header field is read and discarded.
			br.ihl();
			ushort numberRecords = br.ihl();
			this.nrset = new EntrySet();
			ushort stringOffset = br.ihl();

			// For every string, create a record, which will encapsulate information
			// about it
			for (int i = 0; i < numberRecords; i++)
			{
				ResourceEntry record = new ResourceEntry();

				// Get all basic characteristics for this record
				record.Type = br.ihl();
				record.SubType = br.ihl();
				record.Language = br.ihl();
				record.Id = br.ihl();

				// Length and offset are read before the platform check, so a skipped record still
				// leaves the reader at the next record header.
				int length = br.ihl();
				int offset = br.ihl();

				// Determine how the string is encoded based on the platform and
				// encoding ids of the record.
				// Documentation taken from Microsoft's TrueType documentation:
				//
				// http://www.microsoft.com/typography/otspec/name.htm
				string encoding = ResourceCache.Lookup(596732809);
				if (record.Type == 0)
				{
					encoding = ResourceCache.Lookup(596677510);
				}
				else if (record.Type == 1)
				{
					if (record.SubType == 2)
					{
						encoding = ResourceCache.Lookup(596700394);
					}
				}
				else if (record.Type == 3)
				{
					if (record.SubType == 4)
					{
						encoding = ResourceCache.Lookup(596700394);
					}
					else
					{
						encoding = ResourceCache.Lookup(596677510);
					}
				}
				else if (record.Type == 2)
				{
					// ISO encodings
					if (record.SubType == 0)
					{
						encoding = ResourceCache.Lookup(596732102);
					}
					else if (record.SubType == 1)
					{
						encoding = ResourceCache.Lookup(596732902);
					}

					else if (record.SubType == 2)
					{
						encoding = ResourceCache.Lookup(596732809);
					}
				}
				// Ignore unknown platform ids
				else
				{
					Diagnostics2.d(string.Format(ResourceCache.Lookup(596732532), record.Type));
					continue;
				}


				// Remember the location of the stream, and the encoding, and read the string.
				long curr = br.d();
				br.d(v() + stringOffset + offset);
				record.Value = br.d(length, encoding, true);

				// Replace is true, so if the file repeats a key, the later record wins.
				this.addNameRecord(record, true);

				br.d(curr);
			}

			base.ReadEntries(br);
		}

		internal override void SaveToBytes(out byte[] data, out uint quad, out uint csum)
		{
			if (msz())
			{

				using (MemoryStream mem = new MemoryStream())
				{
					using (BinaryStreamWriter bw = new BinaryStreamWriter(mem, true))
					{
						// Name id 4 is preferred, then id 1; a new GUID ensures the default names
						// are never null.
						string fontName = GetString((ResourceId)4);

						if (fontName == null)
						{
							fontName = GetString((ResourceId)1);
						}

						if (fontName == null)
						{
							System.Guid guid = System.Guid.NewGuid();

							fontName = guid.ToString();
						}

						// Replace is false, so an existing record with the same four ids keeps its
						// value in nrset.
						this.addName(1, fontName, false);
						this.addName(2, ResourceCache.Lookup(596704013), false);
						this.addName(3, fontName, false);
						this.addName(4, fontName, false);
						this.addName(5, ResourceCache.Lookup(596732504), false);
						this.addName(6, fontName, false);

						this.setName(1, fontName, false);
						this.setName(2, ResourceCache.Lookup(596704013), false);
						this.setName(3, fontName, false);
						this.setName(4, fontName, false);
						this.setName(5, ResourceCache.Lookup(596732504), false);
						this.setName(6, fontName, false);

						int offset = 0;

						bw.WriteUInt16((ushort)0);
						bw.WriteUInt16((ushort)nrset.Count);
						// The header is three 16-bit fields (6 bytes) and each record six (12
						// bytes), so strings start after them; 10 records gives 126.
						bw.WriteUInt16((ushort)(12 * nrset.Count + 6));

						// Keys come back in EntryComparer order, and both passes use that same
						// order, so each record's offset matches where its string is written.
						IEnumerator enumerator = nrset.Keys.GetEnumerator();
						while (enumerator.MoveNext())
						{
							ResourceEntry record = (ResourceEntry)enumerator.Current;
							ResourceEntry object1 = (ResourceEntry)nrset[record];

							bw.WriteUInt16(object1.Type);
							bw.WriteUInt16(object1.SubType);
							bw.WriteUInt16(object1.Language);
							bw.WriteUInt16(object1.Id);

							// If the platform ID is 3, each character of the string is double-byte encoded.  The offsets are not
							// the length of the string, but twice that length, since we're using unicode.
							if (object1.Type == 3)
							{
								bw.WriteUInt16((ushort)(object1.Value.Length * 2));
								bw.WriteUInt16((ushort)offset);
								// The offset advances by the byte count; a 5-character string adds
								// 10.
								offset = offset + object1.Value.Length * 2;
							}
							else
							{
								bw.WriteUInt16((ushort)object1.Value.Length);
								bw.WriteUInt16((ushort)offset);
								offset = offset + object1.Value.Length;
							}
						}

						// Write the strings
						enumerator = nrset.Keys.GetEnumerator();
						while (enumerator.MoveNext())
						{
							ResourceEntry record = (ResourceEntry)enumerator.Current;
							ResourceEntry object1 = (ResourceEntry)nrset[record];

							if (object1.Type == 3)
							{
								bw.WriteEncodedString(object1.Value, ResourceCache.Lookup(596677510));
							}
							else if (object1.Type == 1)
							{
								bw.WriteEncodedString(object1.Value, ResourceCache.Lookup(596733366));
							}
						}

						this.d(bw, mem, out data, out quad, out csum);
					}
				}
				// Returning here skips the base save.
				return;
			}
			base.SaveToBytes(out data, out quad, out csum);
		}
		#endregion

		#region Private Methods
		private void setName(int nameID, string name, bool replace)
		{
			// Microsoft encoding, English (US) language
			this.setName(1033, nameID, 3, 1, name, replace);
		}

		private void addName(int nameID, string name, bool replace)
		{
			// Mac Roman encoding, English language
			this.setName(0, nameID, 1, 0, name, replace);
		}

		/// <summary>
		/// The record is identified by all four ids; addNameRecord decides whether an existing one
		/// is overwritten.
		/// </summary>
		private void setName(int languageID, int nameID, int platformID, int encodingID, string name, bool replace)
		{
			ResourceEntry record = new ResourceEntry();
			record.Language = (ushort)languageID;
			record.Id = (ushort)nameID;
			record.Type = (ushort)platformID;
			record.SubType = (ushort)encodingID;
			record.Value = name;
			this.addNameRecord(record, replace);
		}

		// This method adds a record to this table.  If a record already exists for the
		// combination of {platformID, encodingID, languageID, nameID}, the previous
		// value is replaced only when the replace flag is given.
		// @param record The new record to add to this table.

		private void addNameRecord(ResourceEntry record, bool replace)
		{
			// Remove any record that is equal to the one we're about to insert, we don't want any duplicates
			if (this.nrset.ContainsEntry(record))
			{
				// We might not replace it, if no flag is given.
				if (replace)
				{
					this.nrset.RemoveEntry(record);
					this.nrset.Insert(record);
				}
			}
			else
			{
				// If there isn't a record like this one in the set, just add it as is.
				this.nrset.Insert(record);
			}

			// Keys are boxed ushort values. Lookups must also pass ushort, because a boxed int
			// never equals a boxed ushort in a Hashtable.
			if (!this.dict.ContainsKey(record.Id))
			{
				this.dict.Add(record.Id, new ArrayList());
			}

			ArrayList arrayList = (ArrayList)this.dict[record.Id];

			// int.MinValue marks that no matching entry was found.
			int index = int.MinValue;

			for (int i = 0; i < arrayList.Count; i++)
			{
				ResourceEntry nr = (ResourceEntry)arrayList[i];

				if (nr.Type == record.Type &&
					nr.Id == record.Id &&
					nr.SubType == record.SubType &&
					nr.Language == record.Language)
				{
					index = i;
					break;
				}
			}

			if (index != int.MinValue)
			{
				// The matched entry is removed and the new one appended, so each key occurs once
				// per list and the newest entry sits last.
				arrayList.RemoveAt(index);
			}

			arrayList.Add(record);
		}
		#endregion

		#region Public Methods
		public EnglishVariant GetEntries(ResourceId nameID)
		{
			// Returns null when no record has this id; otherwise the result may still be empty if
			// no record matches the platform.
			if (!this.dict.ContainsKey((ushort)nameID)) return null;

			EnglishVariant record = new EnglishVariant();

			ArrayList arrayList = (ArrayList)this.dict[(ushort)nameID];
			for (int i = 0; i < arrayList.Count; i++)
			{

				ResourceEntry nr = (ResourceEntry)arrayList[i];

				if (nr.Type == ColorPalette2.d().kcm())
				{
					record.Add(nr.Value, (EnglishVariant.EnglishLocale)nr.Language);
				}
			}
			return record;
		}

		// Sets the string for the given id and notifies the registered handlers.
		public void SetText(ResourceId nameID, string name)
		{
			this.setName((ushort)nameID, name, true);
			// Both platform 3 and platform 1 records are overwritten, and only then are handlers
			// told which id changed.
			this.addName((ushort)nameID, name, true);

			if (nameChanged != null)
			{
				nameChanged(this, new EntryEventArgs(nameID));
			}
		}

		public string GetString(ResourceId nameID)
		{
			if (!this.dict.ContainsKey((ushort)nameID)) return null;

			ArrayList arrayList = (ArrayList)this.dict[(ushort)nameID];

			for (int i = 0; i < arrayList.Count; i++)
			{

				ResourceEntry nr = (ResourceEntry)arrayList[i];

				// Language 1033 or 2057 is preferred; otherwise the first record in the list is
				// used, whatever its platform.
				if (nr.Type == ColorPalette2.d().kcm() &&
					(nr.Language == 1033 || nr.Language == 2057))
				{
					return nr.Value;
				}
			}

			// The list is never empty, because addNameRecord adds a record to every list it
			// creates.
			return ((ResourceEntry)arrayList[0]).Value;
		}
		#endregion

		#region Nested Types

		/// <summary>
		/// Keyed by the record itself. SortedList.Add throws on a duplicate key, so callers check
		/// ContainsEntry first.
		/// </summary>
		private sealed class EntrySet : SortedList
		{
			#region Constructors and Destructors
			public EntrySet()
				: base(new EntryComparer())
			{
			}
			#endregion

			#region Public Methods
			public void Insert(ResourceEntry record)
			{
				base.Add(record, record);
			}

			public bool ContainsEntry(ResourceEntry record)
			{
				return base.ContainsKey(record);
			}

			public void RemoveEntry(ResourceEntry record)
			{
				base.Remove(record);
			}
			#endregion
		}


		private sealed class ResourceEntry
		{
			#region Fields
			public ushort Type;
			public ushort SubType;
			public ushort Language;
			public ushort Id;
			public string Value;
			#endregion

			#region Constructors and Destructors
			public ResourceEntry()
			{
			}
			#endregion
		}


		private sealed class EntryComparer : IComparer
		{
			#region Constructors and Destructors
			public EntryComparer()
			{
			}
			#endregion

			#region Public Methods and Operators
			/// <summary>
			/// Orders by platform, encoding, language, then name id. Value is ignored, so records
			/// differing only in text count as the same key.
			/// </summary>
			public int Compare(object o1, object o2)
			{
				ResourceEntry record1 = (ResourceEntry)o1;
				ResourceEntry record2 = (ResourceEntry)o2;

				int index = record1.Type.CompareTo(record2.Type);

				if (index == 0)
				{
					index = record1.SubType.CompareTo(record2.SubType);

					if (index == 0)
					{
						index = record1.Language.CompareTo(record2.Language);

						if (index == 0)
						{
							index = record1.Id.CompareTo(record2.Id);
						}
					}
				}

				return index;
			}
			#endregion
		}


		internal sealed class EntryEventArgs : EventArgs
		{
			#region Fields
			public ResourceId Key;
			#endregion

			#region Constructors and Destructors
			public EntryEventArgs(ResourceId nameID)
			{
				this.Key = nameID;
			}
			#endregion
		}
		#endregion
	};
	#endregion
}
