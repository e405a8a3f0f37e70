/// <summary>
/// Translates between names and integer codes for five alignment and position kinds, using one
/// EnumNameMap per kind that the static constructor fills once. Each Parse method looks a name up
/// in its map and returns the code. Each Format method casts an enum value to int and looks that
/// code up, so the enum's numeric values must equal the codes registered here.
/// </summary>
internal static class AlignmentMaps {
	private static readonly EnumNameMap tableAlignments;
	private static readonly EnumNameMap horizontalPositions;
	private static readonly EnumNameMap verticalPositions;
	private static readonly EnumNameMap horizontalAlignments;
	private static readonly EnumNameMap verticalAlignments;

	/// <summary>
	/// Table alignments and both position maps register codes 0 to 2. The two alignment maps
	/// register codes 1 to 5 and nothing for 0, so an enum member whose value is 0 has no name in
	/// those two maps.
	/// </summary>
	static AlignmentMaps() {
		tableAlignments = new EnumNameMap();
		horizontalPositions = new EnumNameMap();
		verticalPositions = new EnumNameMap();
		horizontalAlignments = new EnumNameMap();
		verticalAlignments = new EnumNameMap();
		tableAlignments.aeuh(StringTable.cgza(1247404523), 1);
		tableAlignments.aeuh(StringTable.cgza(1247404519), 0);
		tableAlignments.aeuh(StringTable.cgza(1247404499), 2);
		horizontalPositions.aeuh(StringTable.cgza(1247404562), 2);
		horizontalPositions.aeuh(StringTable.cgza(1247404495), 0);
		horizontalPositions.aeuh(StringTable.cgza(1247404473), 1);
		verticalPositions.aeuh(StringTable.cgza(1247404556), 0);
		verticalPositions.aeuh(StringTable.cgza(1247404468), 2);
		verticalPositions.aeuh(StringTable.cgza(1247404453), 1);
		horizontalAlignments.aeuh(StringTable.cgza(1247404432), 2);
		horizontalAlignments.aeuh(StringTable.cgza(1247404418), 4);
		horizontalAlignments.aeuh(StringTable.cgza(1247404412), 1);
		horizontalAlignments.aeuh(StringTable.cgza(1247404398), 5);
		horizontalAlignments.aeuh(StringTable.cgza(1247404376), 3);
		verticalAlignments.aeuh(StringTable.cgza(1247404362), 3);
		verticalAlignments.aeuh(StringTable.cgza(1247404356), 2);
		verticalAlignments.aeuh(StringTable.cgza(1247404342), 4);
		verticalAlignments.aeuh(StringTable.cgza(1247404327), 5);
		verticalAlignments.aeuh(StringTable.cgza(1247404311), 1);
	}

	internal static int ParseTableAlignment(string name) {
		return tableAlignments.aeui(name);
	}

	internal static string FormatTableAlignment(ZenbeMex.Tables.TableAlignment value) {
		return tableAlignments.aeui((int)value);
	}

	internal static int ParseHorizontalPosition(string name) {
		return horizontalPositions.aeui(name);
	}

	internal static string FormatHorizontalPosition(ZenbeMex.Drawing.RelativeHorizontalPosition value) {
		// The second argument is the same name registered above for code 2. The alignment
		// formatters pass no second argument.
		return horizontalPositions.aeui((int)value, StringTable.cgza(1247404562));
	}

	internal static int ParseVerticalPosition(string name) {
		return verticalPositions.aeui(name);
	}

	internal static string FormatVerticalPosition(ZenbeMex.Drawing.RelativeVerticalPosition value) {
		// Passes the name registered for code 0 as the second argument, in the same way as
		// FormatHorizontalPosition does with code 2.
		return verticalPositions.aeui((int)value, StringTable.cgza(1247404556));
	}

	internal static int ParseHorizontalAlignment(string name) {
		return horizontalAlignments.aeui(name);
	}

	internal static string FormatHorizontalAlignment(ZenbeMex.Drawing.HorizontalAlignment value) {
		return horizontalAlignments.aeui((int)value);
	}

	internal static int ParseVerticalAlignment(string name) {
		return verticalAlignments.aeui(name);
	}

	internal static string FormatVerticalAlignment(ZenbeMex.Drawing.VerticalAlignment value) {
		return verticalAlignments.aeui((int)value);
	}
}
