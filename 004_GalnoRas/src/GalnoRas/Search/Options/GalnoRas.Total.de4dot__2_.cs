/*
 * Defines a closed set of ten date elements, created once in the static constructor, each carrying
 * a byte id, a kind, a Format and a SingleFormat. Format is used when the element is joined into a
 * longer pattern, and SingleFormat when it is rendered alone. The constructor is private and the
 * public static properties are the only way to get an instance. Save writes just the id; Load
 * looks the id up in the registry table, so a loaded element is the same object as the one exposed
 * by the property. DateFormat relies on the kind to tell separators from values and to detect day
 * elements.
 */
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
	public class DateFormatElement
	{
		/// <summary>
		/// The id is the element's index in the elements table and the only thing persisted, so
		/// changing an id makes stored data load as a different element.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly byte id;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly DateFormatElementKind kind;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly string format;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly string singleFormat;

		/// <summary>
		/// This is the registry indexed by id; its size of 10 matches ids 0 to 9.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static readonly DateFormatElement[] elements;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static DateFormatElement dayOfMonth;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static DateFormatElement dayOfMonthTwoDigits;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static DateFormatElement month;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static DateFormatElement monthTwoDigits;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static DateFormatElement monthAbbreviatedName;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static DateFormatElement monthFullName;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static DateFormatElement year;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static DateFormatElement yearTwoDigits;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static DateFormatElement yearFourDigits;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static DateFormatElement dateSeparator;

		private DateFormatElement(byte id, DateFormatElementKind kind, string format, string singleFormat)
		{
			this.id = id;
			this.kind = kind;
			this.format = format;
			this.singleFormat = singleFormat;
		}

		/// <summary>
		/// Ids 0 to 9 are assigned contiguously, so every slot of the table is filled; adding an
		/// element needs a larger array and the next free id.
		/// </summary>
		static DateFormatElement()
		{
			DateFormatElement[] array = new DateFormatElement[10];
			DateFormatElement.elements = array;
			// "%d" is used alone because a bare "d" is the standard short date pattern; the same
			// holds for "%M" and "%y" below.
			DateFormatElement dateFormatElement = new DateFormatElement(0, DateFormatElementKind.Day, "d", "%d");
			DateFormatElement.SetDayOfMonth(dateFormatElement);
			DateFormatElement.Register(dateFormatElement);
			// A two-letter custom format such as "dd" is never read as a standard pattern, so it
			// needs no "%" prefix.
			DateFormatElement dateFormatElement2 = new DateFormatElement(1, DateFormatElementKind.Day, "dd", "dd");
			DateFormatElement.SetDayOfMonthTwoDigits(dateFormatElement2);
			DateFormatElement.Register(dateFormatElement2);
			DateFormatElement dateFormatElement3 = new DateFormatElement(2, DateFormatElementKind.Month, "M", "%M");
			DateFormatElement.SetMonth(dateFormatElement3);
			DateFormatElement.Register(dateFormatElement3);
			DateFormatElement dateFormatElement4 = new DateFormatElement(3, DateFormatElementKind.Month, "MM", "MM");
			DateFormatElement.SetMonthTwoDigits(dateFormatElement4);
			DateFormatElement.Register(dateFormatElement4);
			DateFormatElement dateFormatElement5 = new DateFormatElement(4, DateFormatElementKind.Month, "MMM", "MMM");
			DateFormatElement.SetMonthAbbreviatedName(dateFormatElement5);
			DateFormatElement.Register(dateFormatElement5);
			DateFormatElement dateFormatElement6 = new DateFormatElement(5, DateFormatElementKind.Month, "MMMM", "MMMM");
			DateFormatElement.SetMonthFullName(dateFormatElement6);
			DateFormatElement.Register(dateFormatElement6);
			DateFormatElement dateFormatElement7 = new DateFormatElement(6, DateFormatElementKind.Year, "y", "%y");
			DateFormatElement.SetYear(dateFormatElement7);
			DateFormatElement.Register(dateFormatElement7);
			DateFormatElement dateFormatElement8 = new DateFormatElement(7, DateFormatElementKind.Year, "yy", "yy");
			DateFormatElement.SetYearTwoDigits(dateFormatElement8);
			DateFormatElement.Register(dateFormatElement8);
			DateFormatElement dateFormatElement9 = new DateFormatElement(8, DateFormatElementKind.Year, "yyyy", "yyyy");
			DateFormatElement.SetYearFourDigits(dateFormatElement9);
			DateFormatElement.Register(dateFormatElement9);
			// The "/" Format is the culture separator placeholder. DateFormat.BuildFormat
			// substitutes its own separator text for this element, and FormatElements skips it.
			DateFormatElement dateFormatElement10 = new DateFormatElement(9, DateFormatElementKind.Separator, "/", "%/");
			DateFormatElement.SetDateSeparator(dateFormatElement10);
			DateFormatElement.Register(dateFormatElement10);
		}

		public string Format
		{
			get
			{
				return this.format;
			}
		}

		public string SingleFormat
		{
			get
			{
				return this.singleFormat;
			}
		}

		internal DateFormatElementKind GetKind()
		{
			return this.kind;
		}

		public override string ToString()
		{
			return this.format;
		}

		/// <summary>
		/// One byte is enough because the ids run from 0 to 9.
		/// </summary>
		internal void Save(Stream stream)
		{
			BinarySerializer.Write(this.id, stream);
		}

		public static DateFormatElement DayOfMonth
		{
			get
			{
				return DateFormatElement.dayOfMonth;
			}
		}

		private static void SetDayOfMonth(DateFormatElement value)
		{
			DateFormatElement.dayOfMonth = value;
		}

		public static DateFormatElement DayOfMonthTwoDigits
		{
			get
			{
				return DateFormatElement.dayOfMonthTwoDigits;
			}
		}

		private static void SetDayOfMonthTwoDigits(DateFormatElement value)
		{
			DateFormatElement.dayOfMonthTwoDigits = value;
		}

		public static DateFormatElement Month
		{
			get
			{
				return DateFormatElement.month;
			}
		}

		private static void SetMonth(DateFormatElement value)
		{
			DateFormatElement.month = value;
		}

		public static DateFormatElement MonthTwoDigits
		{
			get
			{
				return DateFormatElement.monthTwoDigits;
			}
		}

		private static void SetMonthTwoDigits(DateFormatElement value)
		{
			DateFormatElement.monthTwoDigits = value;
		}

		public static DateFormatElement MonthAbbreviatedName
		{
			get
			{
				return DateFormatElement.monthAbbreviatedName;
			}
		}

		private static void SetMonthAbbreviatedName(DateFormatElement value)
		{
			DateFormatElement.monthAbbreviatedName = value;
		}

		public static DateFormatElement MonthFullName
		{
			get
			{
				return DateFormatElement.monthFullName;
			}
		}

		private static void SetMonthFullName(DateFormatElement value)
		{
			DateFormatElement.monthFullName = value;
		}

		public static DateFormatElement Year
		{
			get
			{
				return DateFormatElement.year;
			}
		}

		private static void SetYear(DateFormatElement value)
		{
			DateFormatElement.year = value;
		}

		public static DateFormatElement YearTwoDigits
		{
			get
			{
				return DateFormatElement.yearTwoDigits;
			}
		}

		private static void SetYearTwoDigits(DateFormatElement value)
		{
			DateFormatElement.yearTwoDigits = value;
		}

		public static DateFormatElement YearFourDigits
		{
			get
			{
				return DateFormatElement.yearFourDigits;
			}
		}

		private static void SetYearFourDigits(DateFormatElement value)
		{
			DateFormatElement.yearFourDigits = value;
		}

		public static DateFormatElement DateSeparator
		{
			get
			{
				return DateFormatElement.dateSeparator;
			}
		}

		private static void SetDateSeparator(DateFormatElement value)
		{
			DateFormatElement.dateSeparator = value;
		}

		/// <summary>
		/// Because of the table lookup, every load of the same id returns the same instance. A byte
		/// outside 0 to 9 throws IndexOutOfRangeException.
		/// </summary>
		internal static DateFormatElement Load(Stream stream)
		{
			int num = BinarySerializer.ReadByte(stream);
			return DateFormatElement.elements[num];
		}

		/// <summary>
		/// A second element with the same id would overwrite the first in the table.
		/// </summary>
		private static void Register(DateFormatElement element)
		{
			DateFormatElement.elements[(int)element.id] = element;
		}
	}
}
