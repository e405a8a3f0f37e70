/// <summary>
/// ReportBuilder2 bundles an id generator, an image loader and a named group, and writes them as
/// one section. DctDecoder prescales each quantization table once, in its constructor. InverseDct
/// then runs a floating-point 8x8 inverse transform in two passes. The column pass dequantizes the
/// coefficients into a stack workspace, and the row pass turns each workspace row into eight output
/// bytes through a range-limit lookup.
/// </summary>
internal sealed class ReportBuilder2 {
	private UniqueIdGenerator primary;
	private ImageLoader4 secondary;
	private NamedGroup reportSink;

	public ReportBuilder2() {
		this.SetPrimary(new UniqueIdGenerator());
		this.SetSecondary(new ImageLoader4());
		this.SetReportSink(new NamedGroup(StringDecoder.DecodeString(312989275)));
		}

	public UniqueIdGenerator GetPrimary() {
		return this.primary;
		}

	private void SetPrimary(UniqueIdGenerator value) {
		this.primary = value;
		}

	public ImageLoader4 GetSecondary() {
		return this.secondary;
		}

	private void SetSecondary(ImageLoader4 value) {
		this.secondary = value;
		}

	public NamedGroup GetReportSink() {
		return this.reportSink;
		}

	private void SetReportSink(NamedGroup value) {
		this.reportSink = value;
		}

	public void WriteReport(System.IO.StreamWriter writer) {
		ValueListWriter.WriteSection(writer, this.GetSecondary(), this.GetReportSink());
		}
	}

internal sealed partial class DctDecoder {
	/// <summary>
	/// These are per-position multipliers, indexed in step with each table, so they must have at
	/// least as many entries as the longest table.
	/// </summary>
	private static readonly float[] scaleFactors;
	private readonly System.Collections.Generic.Dictionary<int, float[]> tables;

	public DctDecoder(System.Collections.Generic.Dictionary<int, int[]> quantizationTables) {
		this.tables = new System.Collections.Generic.Dictionary<int, float[]>();
		int i;
		int[] table;
		float[] scaled;

		foreach (var entry in quantizationTables) {
			table = entry.Value;
			scaled = new float[table.Length];
			for (i = 0; i < table.Length; i++) {
				// For example, a quantizer of 16 with a factor of 1 is stored as 16 × 1 × 0.125 =
				// 2.
				scaled [i] = table [i] * scaleFactors [i] * 0.125f;
				}
			this.tables.Add(entry.Key, scaled);
			}
		}

	public unsafe void InverseDct(short* coefficients, int tableIndex, byte* output, byte* rangeLimit, int outputOffset, int rangeOffset, int outputStride) {
		int column, rowStart;

		// A table index that was not supplied to the constructor throws KeyNotFoundException.
		float[] table = this.tables[tableIndex];
		// A row-major 8x8 block that holds the column pass results for the row pass.
		float* workspace = stackalloc float[64];
		int row;
		float even0, even1, even2, even3, odd0, odd1, odd2, odd3;
		float sum02, sum13, diff13, sum21, diff21, diff03;
		float sum04, sum26, diff26, sum53, diff53, diff17;
		for (column = 0; column < 8; column++) {
			// When all seven AC coefficients of a column are zero, every row gets the dequantized
			// DC; a coefficient of 10 with a scaled quantizer of 2 fills the column with 20.
			if (coefficients [8 + column] == 0) {
				if (coefficients [16 + column] == 0 &&
					coefficients [24 + column] == 0 &&
					coefficients [32 + column] == 0 &&
					coefficients [40 + column] == 0 &&
					coefficients [48 + column] == 0 &&
					coefficients [56 + column] == 0) {
					float dcValue = coefficients [column] * table [column];
					for (row = 0; row < 8; row++) {
						workspace [row * 8 + column] = dcValue;
						}
					continue;
					}
				}

			// The even half uses rows 0, 2, 4 and 6 of the column.
			even0 = coefficients [column] * table [column];
			even1 = coefficients [16 + column] * table [16 + column];
			even2 = coefficients [32 + column] * table [32 + column];
			even3 = coefficients [48 + column] * table [48 + column];

			sum02 = even0 + even2;
			float diff02 = even0 - even2;

			sum13 = even1 + even3;
			diff13 = (even1 - even3) * 1.4142135f - sum13;

			even0 = sum02 + sum13;
			even3 = sum02 - sum13;

			even1 = diff02 + diff13;
			even2 = diff02 - diff13;

			// The odd half uses rows 1, 3, 5 and 7 of the column.
			odd0 = coefficients [8 + column] * table [8 + column];
			odd1 = coefficients [24 + column] * table [24 + column];
			odd2 = coefficients [40 + column] * table [40 + column];
			odd3 = coefficients [56 + column] * table [56 + column];

			sum21 = odd2 + odd1;
			diff21 = odd2 - odd1;

			float sum03 = odd0 + odd3;
			diff03 = odd0 - odd3;

			odd3 = sum03 + sum21;
			float scaled = (sum03 - sum21) * 1.4142135f;

			float rotated = (diff21 + diff03) * 1.847759f;
			sum02 = rotated - diff03 * 1.0823922f;
			diff13 = rotated - diff21 * 2.613126f;

			odd2 = diff13 - odd3;
			odd1 = scaled - odd2;
			odd0 = sum02 - odd1;

			// Rows k and 7−k share the same even term with opposite signs on the odd term.
			workspace [column] = even0 + odd3;
			workspace [56 + column] = even0 - odd3;

			workspace [8 + column] = even1 + odd2;
			workspace [48 + column] = even1 - odd2;

			workspace [16 + column] = even2 + odd1;
			workspace [40 + column] = even2 - odd1;

			workspace [24 + column] = even3 + odd0;
			workspace [32 + column] = even3 - odd0;
			}

		// Output positions come from the pointer alone, so the passed offset value is not used;
		// each row moves the pointer by outputStride.
		outputOffset = 0;
		for (row = 0; (row < 8); ++row) {
			rowStart = row * 8;
			// Adding 128.5 to the DC term offsets all eight outputs of the row by 128.5 before the
			// int cast truncates them.
			float dcTerm = workspace [rowStart] + 128.5f;
			sum04 = dcTerm + workspace [rowStart + 4];
			float diff04 = dcTerm - workspace [rowStart + 4];

			sum26 = workspace [rowStart + 2] + workspace [rowStart + 6];
			diff26 = (workspace [rowStart + 2] - workspace [rowStart + 6]) * 1.4142135f - sum26;

			even0 = sum04 + sum26;
			even3 = sum04 - sum26;

			even1 = diff04 + diff26;
			even2 = diff04 - diff26;

			sum53 = workspace [rowStart + 5] + workspace [rowStart + 3];
			diff53 = workspace [rowStart + 5] - workspace [rowStart + 3];

			float sum17 = workspace [rowStart + 1] + workspace [rowStart + 7];
			diff17 = workspace [rowStart + 1] - workspace [rowStart + 7];

			odd3 = sum17 + sum53;
			float scaledOdd = (sum17 - sum53) * 1.4142135f;

			float rotatedOdd = (diff53 + diff17) * 1.847759f;
			sum04 = rotatedOdd - diff17 * 1.0823922f;
			diff26 = rotatedOdd - diff53 * 2.613126f;
			odd2 = diff26 - odd3;
			odd1 = scaledOdd - odd2;
			odd0 = sum04 - odd1;

			// Because + binds tighter than &, the index is (rangeOffset + value) & 0x3FF, which
			// always falls in 0 to 1023; with rangeOffset 0, a value of −3 maps to 1021.
			// rangeLimit must therefore cover 1024 bytes.
			output [outputOffset + 0] = rangeLimit[rangeOffset + ((int) (even0 + odd3)) & 0x3FF];
			output [outputOffset + 7] = rangeLimit[rangeOffset + ((int) (even0 - odd3)) & 0x3FF];

			output [outputOffset + 1] = rangeLimit[rangeOffset + ((int) (even1 + odd2)) & 0x3FF];
			output [outputOffset + 6] = rangeLimit[rangeOffset + ((int) (even1 - odd2)) & 0x3FF];

			output [outputOffset + 2] = rangeLimit[rangeOffset + ((int) (even2 + odd1)) & 0x3FF];
			output [outputOffset + 5] = rangeLimit[rangeOffset + ((int) (even2 - odd1)) & 0x3FF];

			output [outputOffset + 3] = rangeLimit[rangeOffset + ((int) (even3 + odd0)) & 0x3FF];
			output [outputOffset + 4] = rangeLimit[rangeOffset + ((int) (even3 - odd0)) & 0x3FF];
			output += outputStride;
			}
		}
	}
