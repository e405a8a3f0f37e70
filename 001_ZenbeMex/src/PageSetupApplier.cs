using System;
using ZenbeMex;
using WDoc = ZenbeMex.Document;

/// <summary>
/// Applies page size, orientation, distances, odd/even headers and text columns read from imported
/// properties to a Word section.
/// </summary>
internal sealed class PageSetupApplier : SectionLayoutApplier
{
	#region Public Methods

	internal PageSetupApplier(WDoc document, ConversionOptions2 options)
		: base(document, options)
	{
	}

	/// <summary>
	/// Resets a section to its defaults when no imported values apply; only a non-NewPage section
	/// start survives the reset.
	/// </summary>
	internal override void ApplyLayout(Section section)
	{
		SectionProperties properties = section.GetSectionProperties();

		// Must run before ResetAttributes, since it reads the direct section-start attribute
		// before clearing all direct attributes.
		RestoreSectionStart(properties);

		properties.ResetAttributes();

		// The grid flag gets a fixed value of 360 for key 2170; without the flag the key keeps its
		// default.
		if (section.HasGridFlag())
		{
			properties[2170] = 360;
		}

		// Each of these keys is written back with its own default, so they hold explicit values
		// rather than staying unset after the reset.
		int[] keys = new int[]
		{
			2330,
			2320,
			2312,
			2370,
			2300,
			2290,
			2310,
			2280
		};
		for (int i = 0; i < keys.Length; i++)
		{
			int key = keys[i];
			properties[key] = SectionProperties.GetDefaultValue(key);
		}
	}
	#endregion

	#region Protected Methods

	/// <summary>
	/// Reads imported section values and applies them; a value that is missing or invalid leaves
	/// the existing setting unchanged.
	/// </summary>
	protected override void ApplyLayoutWithValues(Section section, PropertyBag5 values)
	{
		SectionProperties properties = section.GetSectionProperties();

		if (values.ValueEquals(StringTable2.Lookup(-2076191377), StringTable2.Lookup(-2076432507)))
		{
			properties.SetOptionFlag(true);
		}

		// The three distances are clamped to 0..1080 points before converting to twips, so 1080 pt
		// gives at most 21600 twips.
		double firstDistance = values.GetDouble(StringTable2.Lookup(-2076191342));
		if (!MathUtil.IsInvalid(firstDistance))
		{
			properties.SetFirstDistance(UnitConverter.PointsToTwips(MathUtil.Clamp(firstDistance, 0d, 1080d)));
		}

		double secondDistance = values.GetDouble(StringTable2.Lookup(-2076191302));
		if (!MathUtil.IsInvalid(secondDistance))
		{
			properties.SetSecondDistance(UnitConverter.PointsToTwips(MathUtil.Clamp(secondDistance, 0d, 1080d)));
		}

		double thirdDistance = values.GetDouble(StringTable2.Lookup(-2076191326));
		if (!MathUtil.IsInvalid(thirdDistance))
		{
			properties.SetThirdDistance(UnitConverter.PointsToTwips(MathUtil.Clamp(thirdDistance, 0d, 1080d)));
		}

		// Assigned on every call, so a missing value turns odd/even headers off rather than
		// keeping the earlier setting.
		section.PageSetup.OddAndEvenPagesHeaderFooter = values.ValueEquals(StringTable2.Lookup(-2076191286), StringTable2.Lookup(-2076432507));

		PropertyItem2 size = values[StringTable2.Lookup(-2076726193)];

		if (size != null)
		{
			// A single value is either one length, which gives a square page, or a keyword that
			// swaps the current width and height.
			if (size.GetValues().GetCount() == 1)
			{
				ValueKind3 value = size.GetValues().GetSingle();

				int length = ReadPageDimension(value);

				// ReadPageDimension returns 0 for non-lengths, so only a real length gives a
				// square page.
				if (length > 0)
				{
					properties.SetPageHeight(length);
					properties.SetPageWidth(length);
				}
				else if (value.IsSameAs(new StringArgument(StringTable2.Lookup(-2076323776))))
				{
					properties.SetOrientation(Orientation.Landscape);

					// Swapping keeps the current paper size and turns it to landscape; an 8.5 x 11
					// inch page becomes 11 x 8.5.
					int width = properties.GetPageWidth();
					properties.SetPageWidth(properties.GetPageHeight());
					properties.SetPageHeight(width);
				}
			}
			else if (size.GetValues().GetCount() == 2)
			{
				int width = ReadPageDimension(size.GetValues()[0]);
				int height = ReadPageDimension(size.GetValues()[1]);

				// Both dimensions must be valid; if either one fails, the page size stays as it
				// was.
				if (width > 0 && height > 0)
				{
					properties.SetPageWidth(width);
					properties.SetPageHeight(height);
				}
			}
		}

		// Checked after the size so an explicit orientation value can force landscape, but it
		// never swaps the dimensions.
		if (values.ValueEquals(StringTable2.Lookup(-2076191245), StringTable2.Lookup(-2076323776)))
		{
			properties.SetOrientation(Orientation.Landscape);
		}

		// Apply width and space after for all columns
		ApplyColumns(section.PageSetup.TextColumns, values);
	}

	/// <summary>
	/// Sets the count, width and spacing on the passed 
	/// TextColumnCollection from the passed columns property
	/// </summary>
	/// <param name="columns">Text column collection to set</param>
	/// <param name="values">Properties describing the section</param>
	private static void ApplyColumns(TextColumnCollection columns, PropertyBag5 values)
	{
		// The column value list is read positionally: [0] count, [1] line type, then widths and
		// spacing from index 2.
		PropertyItem2 columnsItem = values[StringTable2.Lookup(-2076191720)];
		if (columnsItem == null)
		{
			return;
		}

		int count = ReadColumnCount(columnsItem);
		// Only Int32.MinValue aborts; a count of -1 from an empty list is passed on to SetCount.
		if (count == Int32.MinValue)
		{
			return;
		}

		// The count is applied before the line type is checked, so an invalid type still leaves
		// the new count in place.
		columns.SetCount(count);

		string lineType = ReadLineType(columnsItem);
		if (!StringHelper.IsValid(lineType))
		{
			return;
		}

		lineType = lineType.ToLowerInvariant();
		if (lineType != StringTable2.Lookup(-2076430280) && lineType != StringTable2.Lookup(-2076191730))
		{
			return;
		}

		if (lineType == StringTable2.Lookup(-2076430280))
		{
			columns.EvenlySpaced = true;
		}
		else if (lineType == StringTable2.Lookup(-2076191730))
		{
			columns.EvenlySpaced = false;
		}

		// EvenlySpaced columns
		if (columns.EvenlySpaced)
		{
			// We set the column space after, which is space between columns
			double spacing = ReadColumnSpace(columnsItem, 2);
			// An invalid spacing stops processing, so the line-between setting is skipped as well.
			if (MathUtil.IsInvalid(spacing))
			{
				return;
			}
			columns.Spacing = spacing;
		}
		else
		{
			// Not EvenlySpaced columns
			int valueIndex = 2;
			// Loop over each column described by width and space
			for (int columnIndex = 0; columnIndex < columns.Count; columnIndex++)
			{
				// Values alternate width, space from index 2; with three columns they are
				// w0,s0,w1,s1,w2, with no space after the last.
				TextColumn column = columns[columnIndex];
				// Set width first
				double width = ReadColumnWidth(columnsItem, valueIndex);
				// Stops at the first bad or missing value, so earlier columns keep the widths just
				// set and later ones are untouched.
				if (MathUtil.IsInvalid(width))
				{
					return;
				}
				column.Width = width;
				// Next
				valueIndex++;

				// Ignore the space value after the last column
				if (columnIndex < count - 1)
				{
					// And then set space after this column
					double spaceAfter = ReadColumnSpace(columnsItem, valueIndex);
					if (MathUtil.IsInvalid(spaceAfter))
					{
						return;
					}
					column.SpaceAfter = spaceAfter;
					// Next
					valueIndex++;
				}
			}
		}

		// The bound is Count - 2, so the last two columns keep their flow index; with one or two
		// columns nothing changes.
		for (int columnIndex = 0; columnIndex < columns.Count - 2; columnIndex++)
		{
			columns[columnIndex].SetFlowIndex(-1);
		}

		// The line-between property is separate; if it is absent, the column settings above still
		// stand.
		PropertyItem2 lineItem = values[StringTable2.Lookup(-2076191681)];
		if (lineItem == null)
		{
			return;
		}

		string lineBetween = ReadLineBetween(lineItem);
		if (!StringHelper.IsValid(lineType))
		{
			return;
		}

		lineBetween = lineBetween.ToLowerInvariant();
		if (lineBetween != StringTable2.Lookup(-2076936680) && lineBetween != StringTable2.Lookup(-2076799836))
		{
			return;
		}

		// Only one recognised value turns the line on; the other known value leaves LineBetween as
		// it was instead of clearing it.
		if (lineBetween == StringTable2.Lookup(-2076799836))
		{
			// Set the line between the columns
			columns.LineBetween = true;
		}
	}

	/// <summary>
	/// Title-page handling applies only when the context holds the guarding property; otherwise
	/// nothing is changed.
	/// </summary>
	protected override void ApplyExtras(Section section)
	{
		if (GetContext().GetProperties()[StringTable2.Lookup(-2076800281)] == null)
		{
			return;
		}

		if (GetContext().GetProperties().ValueEquals(StringTable2.Lookup(-2076940242), StringTable2.Lookup(-2076849680)))
		{
			section.GetSectionProperties().SetTitlePage(true);
		}
	}

	#endregion

	#region Private Methods - Set values on ZenbeMex objects

	/// <summary>
	/// Keeps the section start across the clear; NewPage is not re-applied, so it is left to the
	/// default.
	/// </summary>
	private static void RestoreSectionStart(SectionProperties properties)
	{
		object value = properties.GetDirectAttribute(2030);
		properties.ClearDirectAttributes();
		if (value != null)
		{
			SectionStart sectionStart = (SectionStart)value;
			if (sectionStart != SectionStart.NewPage)
			{
				properties.SetSectionStart(sectionStart);
			}
		}
	}

	/// <summary>
	/// Returns a page dimension in twips clamped to 144..31680 (0.1 to 22 inches), or 0 when the
	/// value is not a usable length.
	/// </summary>
	private static int ReadPageDimension(ValueKind3 value)
	{
		int result = 0;

		if (value.IsLength(true))
		{
			double points = FontSizeCalculator.Measure(value);
			if (!MathUtil.IsInvalid(points))
			{
				result = MathUtil.Clamp(UnitConverter.PointsToTwips(points), 144, 31680);
			}
		}

		return result;
	}
	#endregion Private Methods - Set values on ZenbeMex objects  

	#region Private Methods - Reads from word-processing model


	/// <summary>
	/// Returns the number of columns.
	/// </summary>
	/// <param name="columns">The valid expression list containing the 
	/// number of columns as first expression</param>
	/// <returns>Int32.MinValue if unable to read the array element or 
	/// cast to int, number of columns otherwise</returns>
	private static int ReadColumnCount(PropertyItem2 columns)
	{
		// This returns -1, not Int32.MinValue, so an empty list does not make ApplyColumns stop
		// early.
		if (columns.GetValues().GetCount() < 1)
		{
			// Not defined
			return -1;
		}

		// Read and validate expression
		ValueKind3 value = columns.GetValues()[0];
		if (value.GetKind() != ElementKind.VmlSize)
		{
			return Int32.MinValue;
		}
		NumericValue number = (NumericValue)value;
		if (MathUtil.IsInvalid(number.GetValue()))
		{
			return Int32.MinValue;
		}
		// A fractional count is rounded, so 2.6 becomes 3 columns.
		return MathUtil.RoundToInt(number.GetValue());
	}

	/// <summary>
	/// Returns the line type string
	/// </summary>
	/// <param name="columns">The valid expression list usually  
	/// containing the linetype at index 1</param>
	/// <returns>String representing the linetype</returns>
	private static string ReadLineType(PropertyItem2 columns)
	{
		// Returns empty when there is no second value or it is not a string; the caller then stops
		// column processing.
		if (columns.GetValues().GetCount() < 2)
		{
			return string.Empty;
		}

		// Read and validate expression
		ValueKind3 value = columns.GetValues()[1];
		if (value.GetKind() != ElementKind.String)
		{
			return string.Empty;
		}

		return ((StringArgument)value).GetText();
	}

	/// <summary>
	/// Returns the width of the individual non EvenlySpaced column
	/// Column[0] Width, Column[0] Space, Column[1] Width, Column[1] Space, 
	/// Column[2] Width, Column[2] Space and so on.
	/// </summary>
	/// <param name="columns">The valid expression list usually 
	/// containing the space or width at a particular index</param>
	/// <param name="widthOrSpaceIndex">index at which the desired value is kept in the array</param>
	/// <returns>Double representing the value in (pt) units,
	/// Double.MinValue for invalid value</returns>
	private static double ReadColumnWidth(PropertyItem2 columns, int widthOrSpaceIndex)
	{
		// A missing index returns double.MinValue, which the caller treats as invalid and stops
		// on.
		if (columns.GetValues().GetCount() < widthOrSpaceIndex + 1)
		{
			return double.MinValue;
		}

		// Read and validate expression
		ValueKind3 value = columns.GetValues()[widthOrSpaceIndex];
		if (value.GetKind() != ElementKind.Distance)
		{
			return double.MinValue;
		}

		return ((CssNumber)value).ConvertTo(LengthUnit.Point);
	}

	/// <summary>
	/// Returns double (space between EvenlySpaced columns) or 
	/// (space after the individual non EvenlySpaced column)
	/// Column[0] Width, Column[0] Space, Column[1] Width, Column[1] Space, 
	/// Column[2] Width, Column[2] Space and so on.
	/// </summary>
	/// <param name="columns">The valid expression list usually 
	/// containing the space or width at a particular index</param>
	/// <param name="widthOrSpaceIndex">index at which the desired value is kept in the array</param>
	/// <returns>Double representing the space value in (pt) units,
	/// Double.MinValue for invalid value</returns>
	private static double ReadColumnSpace(PropertyItem2 columns, int widthOrSpaceIndex)
	{
		if (columns.GetValues().GetCount() < widthOrSpaceIndex + 1)
		{
			return double.MinValue;
		}

		// Read and validate expression
		ValueKind3 value = columns.GetValues()[widthOrSpaceIndex];
		if (value.GetKind() != ElementKind.Distance)
		{
			return double.MinValue;
		}

		return ((CssNumber)value).ConvertTo(LengthUnit.Point);
	}

	/// <summary>
	/// Returns the string value describing the line between the columns 
	/// if the passed in properties define it
	/// </summary>
	/// <param name="columns">The valid expression list usually containing 
	/// the string at index 0</param>
	/// <returns>String describing the line state, string.Empty otherwise</returns>
	private static string ReadLineBetween(PropertyItem2 columns)
	{
		// Only a single string value counts; a list or a value of another kind gives an empty
		// string.
		if (!columns.HasSingleValueOfKind(ElementKind.String))
		{
			return string.Empty;
		}

		// Read and validate expression
		return ((StringArgument)columns.GetValues().GetSingle()).GetText();
	}

	#endregion
}
