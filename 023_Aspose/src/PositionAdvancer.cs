/// <summary>
/// Provider methods for <see cref="ArrayHolder"/> and <see cref="Buffer3"/> instances.
/// For internal usage only.
/// </summary>
internal sealed class PositionAdvancer
{
	public PositionAdvancer()
	{
	}

	/// <summary>
	/// Sets a new value of the read position for an instance of <see cref="ArrayHolder"/>.
	/// </summary>
	/// <param name="stream">An instance of <see cref="ArrayHolder"/>.</param>
	/// <param name="value">The value to add.</param>
	/// <returns>true, if the value of read position successfully changed.</returns>
	internal static bool AdvanceWrapper(ArrayHolder stream, int value)
	{
		// A null stream or a null PqiFd() gives false without changing anything.
		if (stream == null || stream.PqiFd() == null)
		{
			return false;
		}

		var source = stream.PqiFd();
		// The value is added to the current klu() result, so a negative value moves the other way.
		source.d(source.klu() + value);

		return true;
	}

	/// <summary>
	/// Sets a new value of the read position for an instance of <see cref="Buffer3"/>.
	/// </summary>
	/// <param name="details">An instance of <see cref="Buffer3"/>.</param>
	/// <param name="value">The value to add.</param>
	/// <returns>true, if the value of read position successfully changed.</returns>
	internal static bool AdvanceBuffer(Buffer3 details, int value)
	{
		// Null input gives false, and no position changes.
		if (details == null)
		{
			return false;
		}

		details.d(details.klu() + value);
		return true;
	}

	/// <summary>
	/// Sets the data source for an instance of <see cref="ArrayHolder"/>.
	/// </summary>
	/// <param name="stream">An instance of the <see cref="ArrayHolder"/>.</param>
	/// <param name="dataSource">The source of the data.</param>
	/// <returns>true, if the <paramref name="dataSource"/> successfully set as data source fo the <paramref name="stream"/>.</returns>
	internal static bool CopyWrapper(ArrayHolder stream, Cursor dataSource)
	{
		if (stream == null || stream.PqiFd() == null)
		{
			return false;
		}

		// The result of d is returned unchanged.
		return stream.PqiFd().d(dataSource);
	}

	/// <summary>
	/// Sets the data source for an instance of <see cref="Buffer3"/>.
	/// </summary>
	/// <param name="details">An instance of the <see cref="Buffer3"/>.</param>
	/// <param name="dataSource">The source of the data.</param>
	/// <returns>true, if the <paramref name="dataSource"/> successfully set as data source fo the <paramref name="details"/>.</returns>
	internal static bool CopyBuffer(Buffer3 details, Cursor dataSource)
	{
		if (details == null)
		{
			return false;
		}

		return details.d(dataSource);
	}

	/// <summary>
	/// Sets the data source for an instance of <see cref="ArrayHolder"/>.
	/// </summary>
	/// <param name="stream">An instance of the <see cref="ArrayHolder"/>.</param>
	/// <param name="dataSource">The source of the data.</param>
	/// <param name="extraLength">The amount of additional data.</param>
	/// <returns>true, if <paramref name="dataSource"/>, with a length increased by <paramref name="extraLength"/> was set as data source for the <paramref name="stream"/>.</returns>
	internal static bool CopyWrapperAt(ArrayHolder stream, Cursor dataSource, int extraLength)
	{
		// The request is refused when v() plus extraLength is greater than klu(); this check runs
		// before any state changes.
		if (stream == null
			|| stream.PqiFd() == null
			|| stream.PqiFd().v() + extraLength > stream.PqiFd().klu())
		{
		    return false;
		}

		var originalDetails = stream.PqiFd();
		var originalSource = dataSource;
		var length = extraLength;
		// v is set before d is called, so it keeps the new length even when d returns false.
		stream.PqiFd().v(length);
		return originalDetails.d(originalSource, length);
	}
}
