/*
 * Gathers HIBC PAS records under one data location, which defaults to Patient. The AddRecord
 * overloads and Clear all act on the current Records list and return this, so calls can be
 * chained.
 */
using System.Collections.Generic;

namespace GalnoRas.Signature.Domain.Extensions
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public class HIBCPASData : IComplexCodetextProvider
	{
		private HIBCPASDataLocation dataLocation;

		private List<HIBCPASRecord> records;

		public HIBCPASDataLocation DataLocation
		{
			get
			{
				return dataLocation;
			}
			set
			{
				dataLocation = value;
			}
		}

		/// <summary>
		/// Replacing the list changes what AddRecord and Clear act on. If it is set to null, both
		/// throw a NullReferenceException.
		/// </summary>
		public List<HIBCPASRecord> Records
		{
			get
			{
				return records;
			}
			set
			{
				records = value;
			}
		}

		public HIBCPASData()
		{
			DataLocation = HIBCPASDataLocation.Patient;
			Records = new List<HIBCPASRecord>();
		}

		/// <summary>
		/// Builds the record and then hands it to the other overload, so both paths append in the
		/// same way.
		/// </summary>
		public HIBCPASData AddRecord(HIBCPASDataType dataType, string data)
		{
			HIBCPASRecord pasRecord = new HIBCPASRecord(dataType, data);
			return AddRecord(pasRecord);
		}

		/// <summary>
		/// Records are appended in call order with no check, so duplicates and null entries are
		/// kept.
		/// </summary>
		public HIBCPASData AddRecord(HIBCPASRecord record)
		{
			Records.Add(record);
			return this;
		}

		public HIBCPASData Clear()
		{
			Records.Clear();
			return this;
		}
	}
}
