/*
 * Wraps a List of DateFormat as a mutable ICollection that refuses null on Add. It serializes as a
 * var-int count followed by each DateFormat's own record, and Load rebuilds the list by reading
 * that many records back to back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Compression;
using System.Net.Mail;
using System.Net.Mime;
using System.Reflection.Emit;
using System.Resources;
using System.Runtime;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Policy;

namespace GalnoRas.Search.Options
{
	[ComVisible(false)]
	public class DateFormatCollection : ICollection<DateFormat>, IEnumerable<DateFormat>, IEnumerable
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<DateFormat> items;

		/// <summary>
		/// The list is stored, not copied, so the caller's list and this collection share the same
		/// items.
		/// </summary>
		internal DateFormatCollection(List<DateFormat> items)
		{
			this.items = items;
		}

		public void Add(DateFormat item)
		{
			// Rejecting null here keeps Save from calling Save on a null item.
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}
			this.items.Add(item);
		}

		public void Clear()
		{
			this.items.Clear();
		}

		/// <summary>
		/// DateFormat does not override Equals, so Contains and Remove match by reference. Two
		/// formats built from the same arguments are not treated as equal.
		/// </summary>
		public bool Contains(DateFormat item)
		{
			return this.items.Contains(item);
		}

		public void CopyTo(DateFormat[] array, int arrayIndex)
		{
			this.items.CopyTo(array, arrayIndex);
		}

		public int Count
		{
			get
			{
				return this.items.Count;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public bool Remove(DateFormat item)
		{
			return this.items.Remove(item);
		}

		public IEnumerator<DateFormat> GetEnumerator()
		{
			return this.items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.items.GetEnumerator();
		}

		internal void Save(Stream stream)
		{
			BinarySerializer.WriteVarInt(this.items.Count, stream);
			for (int i = 0; i < this.items.Count; i++)
			{
				this.items[i].Save(stream);
			}
		}

		/// <summary>
		/// The records have no lengths, so each DateFormat.Load must consume exactly its own record
		/// for the next one to start in the right place.
		/// </summary>
		internal static DateFormatCollection Load(Stream stream)
		{
			int num = BinarySerializer.ReadVarInt(stream);
			List<DateFormat> list = new List<DateFormat>(num);
			for (int i = 0; i < num; i++)
			{
				DateFormat item = DateFormat.Load(stream);
				list.Add(item);
			}
			return new DateFormatCollection(list);
		}
	}
}
