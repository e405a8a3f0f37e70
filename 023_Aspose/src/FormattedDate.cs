using System;

/// <summary>
/// Provides a wrapper for the <see cref="DateTime"/> entity.
/// </summary>
internal sealed class FormattedDate : FormatBase
{
	/// <summary>
	/// The date time value.
	/// </summary>
	private DateTime timestamp;

	/// <summary>
	/// The format string.
	/// </summary>
	private string format = "g";


	/// <summary>
	/// Initializes a new instance of the <see cref="FormattedDate"/> class.
	/// </summary>
	/// <param name="value"> The date time value. </param>
	public FormattedDate(DateTime value)
	{
		this.SetTimestamp(value);
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="FormattedDate"/> class.
	/// </summary>
	/// <param name="value">The date time value string.</param>
	public FormattedDate(string value)
	{
		// A null or empty string is rejected with ArgumentNullException rather than reaching the
		// date parser.
		if (string.IsNullOrEmpty(value))
		{
			throw new ArgumentNullException("value");
		}

		// The flag is set only once the value has been converted, and only a cleared flag
		// leads to the ArgumentException.
		bool success = false;
		if (StateHelpers.TryParseDate(value, out DateTime parsed, false))
		{
			this.SetTimestamp(parsed);
			success = true;
		}
		else if (value.Contains(new string('T', 1)))
		{
			// The text is split at 'T'; it is handled only with exactly two parts whose first part
			// parses as a date.
			var parts = value.Split('T');
			if (parts.Length == 2 && StateHelpers.TryParseDate(parts[0], out DateTime date, false))
			{
				try
				{
					// When the time part holds '-', the value is rejected below.
					if (!parts[1].Contains(new string('-', 1)))
					{
						// A time part of "10:30" adds 10 hours 30 minutes to the parsed date.
						var time = TimeSpan.Parse(parts[1]);
						this.SetTimestamp(date.Add(time));
						success = true;
					}
				}
				catch
				{
				}
			}
		}

		if (!success)
		{
			throw new ArgumentException(string.Format("Couldn't convert the value '{0}' to datetime.", value), "value");
		}
	}

	/// <summary>
	/// Gets the date time value.
	/// </summary>
	/// <returns>
	/// The date time value.
	/// </returns>
	public DateTime GetTimestamp()
	{
		return this.timestamp;
	}

	/// <summary>
	/// Sets the date time value.
	/// </summary>
	/// <param name="value">The value.</param>
	public void SetTimestamp(DateTime value)
	{
		this.timestamp = value;
	}

	/// <summary>
	/// Gets the format string.
	/// </summary>
	/// <returns>
	/// The format string.
	/// </returns>
	public string GetFormat()
	{
		return this.format;
	}

	private void SetFormat(string value)
	{
		this.format = value;
	}

	/// <summary>
	/// Returns a string that represents the current object.
	/// </summary>
	/// <returns>
	/// A string that represents the current object.
	/// </returns>
	public override string FormatToString()
	{
		// The format starts as "g", and SetFormat is private, so the parameterless ToString is
		// only reached if the format is null.
		if (this.GetFormat() != null)
		{
			return this.GetTimestamp().ToString(this.GetFormat());
		}

		return this.GetTimestamp().ToString();
	}
}
