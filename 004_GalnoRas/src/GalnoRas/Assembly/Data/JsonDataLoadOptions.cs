using System;
using System.Collections.Generic;

namespace GalnoRas.Assembly.Data
{
	/// <summary>
	/// Represents options for a JSON data source.
	/// </summary>
	public class JsonDataLoadOptions
	{
		JsonSimpleValueParseMode simpleValueParseMode;
		IEnumerable<string> exactDateTimeParseFormats;
		bool alwaysGenerateRootObject;

		/// <summary>
		/// Throws ArgumentOutOfRangeException if the field holds a value other than Compatible or
		/// Strict.
		/// </summary>
		internal SimpleValueParseOptions ToReaderOptions()
		{
			JsonSimpleValueBehavior simpleParseMode = GetSimpleParseMode(simpleValueParseMode);
			return new SimpleValueParseOptions(simpleParseMode, exactDateTimeParseFormats, alwaysGenerateRootObject);
		}

		static JsonSimpleValueBehavior GetSimpleParseMode(JsonSimpleValueParseMode simpleValueParseMode)
		{
			switch (simpleValueParseMode)
			{
				case JsonSimpleValueParseMode.Compatible:
					return JsonSimpleValueBehavior.Compatible;
				case JsonSimpleValueParseMode.Strict:
					return JsonSimpleValueBehavior.Strict;
				default:
					throw new ArgumentOutOfRangeException("simpleValueParseMode");
			}
		}

		/// <summary>
		/// Mode for parsing simple JSON values (integers, dates, etc.) read from JSON data.
		/// </summary>
		public JsonSimpleValueParseMode SimpleValueParseMode
		{
			get { return simpleValueParseMode; }
			set
			{
				// This accepts any numeric value from Compatible to Strict inclusive, so it relies
				// on their ordering in the enum.
				if (value < JsonSimpleValueParseMode.Compatible || value > JsonSimpleValueParseMode.Strict)
					throw new ArgumentOutOfRangeException("value");
				simpleValueParseMode = value;
			}
		}

		/// <summary>
		/// A case sensitive string containing a "standard" (culture-insensitive) .NET <see cref="T:System.DateTime"/> format containing
		/// one .NET substitution that is used to parse JSON data, or <see cref="F:System.String.Empty"/> to use the default .NET parsing mechanism.
		/// </summary>
		[Obsolete("Use the ExactDateTimeParseFormats property instead.")]
		public string ExactDateTimeParseFormat
		{
			// Returns null when no sequence is set. Otherwise it returns the first non-empty
			// format, or an empty string when every entry is null or empty.
			get
			{
				if (exactDateTimeParseFormats == null)
					return null;
				foreach (string format in exactDateTimeParseFormats)
				{
					if (!string.IsNullOrEmpty(format))
						return format;
				}
				return string.Empty;
			}
			set
			{
				if (value == null)
				{
					exactDateTimeParseFormats = null;
					return;
				}
				// The setter copies into a new list, so a sequence assigned through
				// ExactDateTimeParseFormats is never mutated. Only the first entry is replaced:
				// with ["yyyy", "MM"], setting "dd" gives ["dd", "MM"]. An empty string clears
				// every format.
				List<string> list = exactDateTimeParseFormats != null ?
					new List<string>(exactDateTimeParseFormats) :
					new List<string>(value == string.Empty ? 0 : 1);
				exactDateTimeParseFormats = list;
				if (value == string.Empty)
				{
					list.Clear();
					return;
				}
				if (list.Count > 0)
					list[0] = value;
				else
					list.Add(value);
			}
		}

		/// <summary>
		/// A sequence of case sensitive strings containing "standard" (culture-insensitive) .NET <see cref="T:System.DateTime"/> formats,
		/// each containing one .NET substitution, that are used to parse JSON date/time data (in the specified order), or an empty sequence to use the default .NET parsing mechanism.
		/// </summary>
		public IEnumerable<string> ExactDateTimeParseFormats
		{
			get { return exactDateTimeParseFormats; }
			// The sequence is stored as given, not copied, so later changes made by the caller are
			// seen.
			set { exactDateTimeParseFormats = value; }
		}

		/// <summary>
		/// Indicates whether to generate a root object if JSON data is an array.
		/// </summary>
		public bool AlwaysGenerateRootObject
		{
			get { return alwaysGenerateRootObject; }
			set { alwaysGenerateRootObject = value; }
		}
	}
}
