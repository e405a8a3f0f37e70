/*
 * Formats M-Files date and timestamp values, and the current UTC time, as strings under a chosen
 * culture for COM callers. Each public method wraps its work in a CultureScope built from
 * CultureName and UICultureName, so the thread's cultures change only for that call and are put
 * back when the scope is disposed. A typed value's ticks are relabelled with the requested
 * DateTimeKind before formatting, and that kind decides what kind-aware format specifiers print.
 */
using System;
using System.Runtime.InteropServices;
using System.Globalization;

using MFilesAPI;

namespace MFiles.DocUtils
{
	[ClassInterface(ClassInterfaceType.AutoDispatch)]
	[Guid("0567B6A4-2638-4848-8C6B-9D405CC941DB")]
	[ComVisible(true)]
	public class DateTimeHelper
	{
		public string CultureName { get; set; }
		public string UICultureName { get; set; }
	
		public DateTimeHelper()
		{
		}

		/// <summary>
		/// Swaps the current thread's culture and UI culture for the named ones, skipping any name
		/// that is null or empty; Dispose puts back only what was changed. An unknown name makes
		/// GetCultureInfo throw.
		/// </summary>
		private class CultureScope : IDisposable
		{
			private CultureInfo PreviousUICulture { get; set; }
			private CultureInfo PreviousCulture { get; set; }

			internal CultureScope(
				string uiCultureName,
				string cultureName
			)
			{
				if (!string.IsNullOrEmpty(uiCultureName))
				{
					var culture = System.Globalization.CultureInfo.GetCultureInfo(uiCultureName);

					this.PreviousUICulture= System.Threading.Thread.CurrentThread.CurrentUICulture;
					System.Threading.Thread.CurrentThread.CurrentUICulture = culture;
				}
			
				if (!string.IsNullOrEmpty(cultureName))
				{
					var culture = System.Globalization.CultureInfo.GetCultureInfo(cultureName);

					this.PreviousCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
					System.Threading.Thread.CurrentThread.CurrentCulture = culture;
				}
			}

			public void Dispose()
			{
				if (this.PreviousCulture != null)
				{
					System.Threading.Thread.CurrentThread.CurrentCulture = this.PreviousCulture;
				}
				this.PreviousCulture = null;

				if (this.PreviousUICulture != null)
				{
					System.Threading.Thread.CurrentThread.CurrentUICulture = this.PreviousUICulture;
				}
				this.PreviousUICulture = null;
			}
		}

		public string GetDateTimeOfTypedValue(
			object typedValue,
			string dateTimeKind,
			string dateFormat
		)
		{
			using (new CultureScope(this.UICultureName, this.CultureName))
			{
				var tv = (MFilesAPI.TypedValue) typedValue;

				DateTime value;
				switch (tv.DataType)
				{
					case MFDataType.MFDatatypeDate:
						value = (DateTime)tv.Value;
						break;
					case MFDataType.MFDatatypeTimestamp:
						value = (DateTime)tv.Value;
						break;
					default:
						throw new ArgumentException(
							string.Format("Unsupported data type {0}.", tv.DataType)
						);
				}
				// Only Kind changes; the ticks stay the same, so no time-zone conversion happens.
				// For example, a stored 10:00 read with "utc" still prints 10:00.
				value = new DateTime(
					value.Ticks,
					GetDateTimeKind(dateTimeKind)
				);
				return value.ToString(dateFormat);
			}
		}

		public string UtcNow(string dateFormat)
		{
			using (new CultureScope(this.UICultureName, this.CultureName))
			{
				return DateTime.UtcNow.ToString(dateFormat);
			}
		}

		private static DateTimeKind GetDateTimeKind(
			string dateTimeKind
		)
		{
			// dateTimeKind must not be null. Matching ignores case and surrounding spaces, so "
			// UTC " gives Utc, and an empty string means Unspecified.
			switch (dateTimeKind.Trim().ToLowerInvariant())
			{
				case "local":
					return DateTimeKind.Local;
				case "utc":
					return DateTimeKind.Utc;
				case "":
				case "unspecified":
					return DateTimeKind.Unspecified;
				default:
					throw new ArgumentException(
						string.Format("Unknown DateTimeKind {0}.", dateTimeKind)
					);
			}
		}
	}
}
