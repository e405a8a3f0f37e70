/*
 * Builds a .NET custom date format string from an ordered list of elements, in one of two modes.
 * In culture mode the separator comes from a named culture; in separator mode an explicit
 * separator string is inserted literally. Both public constructors chain to the private one for
 * validation and then call BuildFormat, which derives the format string, the count of value
 * elements and whether any element is a day. FormatDate renders the whole date, while
 * FormatElements renders each non-separator element on its own. Save writes a mode byte, the
 * culture name or separator, and then the element ids; Load reads them back and calls the matching
 * constructor, so every derived field is rebuilt.
 */
using System;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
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
	public class DateFormat
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly DateFormatElement[] formatElements;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly string cultureName;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly CultureInfo culture;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly string dateSeparator;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string format;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int valueElementCount;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool containsDay;

		/// <summary>
		/// Shared checks: 2 to 255 elements, none null. The array is cloned so later edits by the
		/// caller cannot change the built format. Save and Load store the count as a var-int, and 255
		/// is the ceiling.
		/// </summary>
		private DateFormat(DateFormatElement[] formatElements)
		{
			if (formatElements == null)
			{
				throw new ArgumentNullException("formatElements");
			}
			// Nulls are checked before the length checks, so a short array that contains a null
			// reports ArgumentNullException.
			for (int i = 0; i < formatElements.Length; i++)
			{
				if (formatElements[i] == null)
				{
					throw new ArgumentNullException("formatElements");
				}
			}
			if (formatElements.Length < 2)
			{
				throw new ArgumentException("Number of format elements must be greater than 1.", "formatElements");
			}
			if (formatElements.Length > 255)
			{
				throw new ArgumentException("Number of format elements must be less than 256.", "formatElements");
			}
			this.formatElements = (DateFormatElement[])formatElements.Clone();
		}

		public DateFormat(string cultureName, DateFormatElement[] formatElements) : this(formatElements)
		{
			// An unknown or null culture name makes this throw. In this mode dateSeparator stays
			// null, and that null is the mode flag tested by GetDateSeparator, Save and
			// BuildFormat.
			this.culture = new CultureInfo(cultureName);
			this.cultureName = cultureName;
			this.BuildFormat();
		}

		/// <summary>
		/// In this mode culture stays null, so FormatDate and FormatElements pass a null provider
		/// to DateTime.ToString, which then uses the current culture for names such as months.
		/// </summary>
		public DateFormat(DateFormatElement[] formatElements, string dateSeparator) : this(formatElements)
		{
			if (dateSeparator == null)
			{
				throw new ArgumentNullException("dateSeparator");
			}
			if (dateSeparator.Length == 0)
			{
				throw new ArgumentException("Date separator length must be greater than 0.", "dateSeparator");
			}
			if (dateSeparator.Length > 255)
			{
				throw new ArgumentException("Date separator length must be less than 256.", "dateSeparator");
			}
			this.dateSeparator = dateSeparator;
			this.BuildFormat();
		}

		public string DateSeparator
		{
			get
			{
				return this.dateSeparator;
			}
		}

		public override string ToString()
		{
			return this.format;
		}

		internal string GetFormat()
		{
			return this.format;
		}

		internal bool ContainsDay()
		{
			return this.containsDay;
		}

		/// <summary>
		/// In culture mode this returns the culture's own separator, which is the text the "/"
		/// placeholder in the built format turns into.
		/// </summary>
		internal string GetDateSeparator()
		{
			if (this.dateSeparator == null)
			{
				return this.culture.DateTimeFormat.DateSeparator;
			}
			return this.dateSeparator;
		}

		internal string FormatDate(DateTime date)
		{
			// For example, elements dd, separator, MM, separator, yyyy with separator "-" give the
			// format "dd\-MM\-yyyy", so the day, month and year print joined by literal dashes.
			return date.ToString(this.format, this.culture);
		}

		/// <summary>
		/// The result holds one string per non-separator element, in element order. The array is
		/// sized by valueElementCount, so BuildFormat must already have run. SingleFormat is used
		/// because a one-letter custom format such as "d" would be read as a standard pattern,
		/// while "%d" forces the custom meaning.
		/// </summary>
		internal string[] FormatElements(DateTime date)
		{
			int num = 0;
			string[] array = new string[this.valueElementCount];
			for (int i = 0; i < this.formatElements.Length; i++)
			{
				DateFormatElement dateFormatElement = this.formatElements[i];
				if (dateFormatElement.GetKind() != DateFormatElementKind.Separator)
				{
					array[num] = date.ToString(dateFormatElement.SingleFormat, this.culture);
					num++;
				}
			}
			return array;
		}

		internal void Save(Stream stream)
		{
			// A mode byte of 1 means the following string is a culture name; 0 means it is the
			// explicit separator. Load depends on this byte coming first.
			if (this.dateSeparator == null)
			{
				BinarySerializer.Write((byte)1, stream);
				BinarySerializer.Write(this.cultureName, stream);
			}
			else
			{
				BinarySerializer.Write((byte)0, stream);
				BinarySerializer.Write(this.dateSeparator, stream);
			}
			BinarySerializer.WriteVarInt(this.formatElements.Length, stream);
			for (int i = 0; i < this.formatElements.Length; i++)
			{
				this.formatElements[i].Save(stream);
			}
		}

		internal static DateFormat Load(Stream stream)
		{
			int num = BinarySerializer.ReadByte(stream);
			// The string is read as a var-int length followed by that many chars, so this must
			// match how BinarySerializer.Write stores a string.
			char[] array = new char[BinarySerializer.ReadVarInt(stream)];
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = BinarySerializer.ReadChar(stream);
			}
			DateFormatElement[] array2 = new DateFormatElement[BinarySerializer.ReadVarInt(stream)];
			for (int j = 0; j < array2.Length; j++)
			{
				array2[j] = DateFormatElement.Load(stream);
			}
			// Any nonzero mode byte selects culture mode. Going through the public constructors
			// re-runs validation and BuildFormat, so format, valueElementCount and containsDay are
			// never read from the stream.
			if (num > 0)
			{
				return new DateFormat(new string(array), array2);
			}
			string dateSeparator = new string(array);
			return new DateFormat(array2, dateSeparator);
		}

		private void BuildFormat()
		{
			string text;
			// In culture mode the "/" is the custom-format placeholder that .NET replaces with the
			// culture's date separator.
			if (this.dateSeparator == null)
			{
				text = "/";
			}
			else
			{
				// Each separator char is preceded by a backslash so it prints literally, even a
				// char that is itself a format specifier. For example "." becomes "\." and ". "
				// becomes "\.\ ".
				char[] array = new char[this.dateSeparator.Length * 2];
				for (int i = 0; i < this.dateSeparator.Length; i++)
				{
					int num = i * 2;
					array[num] = '\\';
					array[num + 1] = this.dateSeparator[i];
				}
				text = new string(array);
			}
			bool flag = false;
			string[] array2 = new string[this.formatElements.Length];
			int num2 = 0;
			for (int j = 0; j < this.formatElements.Length; j++)
			{
				DateFormatElement dateFormatElement = this.formatElements[j];
				if (dateFormatElement.GetKind() == DateFormatElementKind.Separator)
				{
					// The separator element's own Format is ignored here; every separator slot
					// gets the text chosen above.
					array2[j] = text;
				}
				else
				{
					array2[j] = dateFormatElement.Format;
					num2++;
					if (dateFormatElement.GetKind() == DateFormatElementKind.Day)
					{
						flag = true;
					}
				}
			}
			// For example, d, separator, M, separator, yyyy in culture mode concatenate to
			// "d/M/yyyy", with three value elements and containsDay set.
			this.format = string.Concat(array2);
			this.valueElementCount = num2;
			this.containsDay = flag;
		}
	}
}
