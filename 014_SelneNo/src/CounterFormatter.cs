using System;

/// <summary>
/// CounterStyle.
/// </summary>
internal abstract class CounterFormatter
{
	/// <summary>
	/// The instance.
	/// </summary>
	private CounterStyleDefinition instance;

	/// <summary>
	/// Formats the given counter value.
	/// </summary>
	/// <returns>
	/// The <see cref="string"/>.
	/// </returns>
	public abstract string Format(int value);

	/// <summary>
	/// Initializes a new instance of the <see cref="CounterFormatter"/> class.
	/// </summary>
	protected CounterFormatter(CounterStyleDefinition instance0)
	{
		instance = instance0;
	}

	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <returns>
	/// The <see cref="CounterStyleDefinition"/>.
	/// </returns>
	protected CounterStyleDefinition GetStyle()
	{
		return instance;
	}

	/// <summary>
	/// Gets the counter style for the given definition.
	/// </summary>
	/// <param name="symbol">The definition.</param>
	/// <returns>The Counter type.</returns>
	public static CounterFormatter Create(CounterStyleDefinition symbol)
	{
		switch (symbol.GetKind())
		{
			case CounterStyleDefinition.CounterStyleType.Repeating:
				return new ReverseCycleSelector(symbol);

			case CounterStyleDefinition.CounterStyleType.Numeric:
				return new RadixNumberFormatter(symbol);

			case CounterStyleDefinition.CounterStyleType.Alphabetic:
				return new ige(symbol);

			case CounterStyleDefinition.CounterStyleType.Symbolic:
				return new ColumnLabelFormatter(symbol);

			case CounterStyleDefinition.CounterStyleType.NonRepeating:
				return new CustomGlyphNameTable(symbol);

			case CounterStyleDefinition.CounterStyleType.Additive:
				return new RunLengthTextFormatter(symbol);
		}

		throw new NotSupportedException();
	}
}
