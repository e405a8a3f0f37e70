/// <summary>
/// Precomputes JPEG quantization tables for each quality level from 0 to 100 when the class is
/// first used. For each level it scales the standard luminance table (table id 0) and chrominance
/// table (id 1) by JpegOptions.GetQualityScale and records the sum of each table's values. All four
/// dictionaries are keyed by quality. They are public static fields that setters can replace, so
/// every caller sees the same instances.
/// </summary>
internal static class JpegQuantTables
	{
		public static System.Collections.Generic.Dictionary<int, QuantizationTable> ChromaTables = new System.Collections.Generic.Dictionary<int, QuantizationTable>();
		public static System.Collections.Generic.Dictionary<int, QuantizationTable> LumaTables = new System.Collections.Generic.Dictionary<int, QuantizationTable>();
		public static System.Collections.Generic.Dictionary<int, int> ChromaSums = new System.Collections.Generic.Dictionary<int, int>();
		public static System.Collections.Generic.Dictionary<int, int> LumaSums = new System.Collections.Generic.Dictionary<int, int>();

		static JpegQuantTables()
		{
			JpegQuantTables.Initialize();
		}

		public static System.Collections.Generic.Dictionary<int, QuantizationTable> GetChromaTables()
		{
			return JpegQuantTables.ChromaTables;
		}

		public static void SetChromaTables(System.Collections.Generic.Dictionary<int, QuantizationTable> a)
		{
			JpegQuantTables.ChromaTables = a;
		}

		public static System.Collections.Generic.Dictionary<int, QuantizationTable> GetLumaTables()
		{
			return JpegQuantTables.LumaTables;
		}

		public static void SetLumaTables(System.Collections.Generic.Dictionary<int, QuantizationTable> a)
		{
			JpegQuantTables.LumaTables = a;
		}

		public static System.Collections.Generic.Dictionary<int, int> GetChromaSums()
		{
			return JpegQuantTables.ChromaSums;
		}

		public static void SetChromaSums(System.Collections.Generic.Dictionary<int, int> a)
		{
			JpegQuantTables.ChromaSums = a;
		}

		public static System.Collections.Generic.Dictionary<int, int> GetLumaSums()
		{
			return JpegQuantTables.LumaSums;
		}

		public static void SetLumaSums(System.Collections.Generic.Dictionary<int, int> a)
		{
			JpegQuantTables.LumaSums = a;
		}

		/// <summary>
		/// Runs once, from the static constructor, and fills 101 entries in each dictionary.
		/// </summary>
		private static void Initialize()
		{
			for (int a = 0; a <= 100; a++)
			{
				JpegQuantTables.LumaTables[a] = QuantizationTable.Create(0, StandardQuantTables.Luminance, SelneNo.ImageOptions.JpegOptions.GetQualityScale(a), true);
				JpegQuantTables.ChromaTables[a] = QuantizationTable.Create(1, StandardQuantTables.Chrominance, SelneNo.ImageOptions.JpegOptions.GetQualityScale(a), true);
				// Each sum starts at zero because the += below reads the key first, and the
				// dictionary indexer throws KeyNotFoundException for a key that is missing.
				JpegQuantTables.ChromaSums[a] = 0;
				JpegQuantTables.LumaSums[a] = 0;
				// Both sums use the chrominance table's length as the loop bound, so this relies
				// on the two tables having the same length.
				for (int b = 0; b < JpegQuantTables.ChromaTables[a].values.Length; b++)
				{
					JpegQuantTables.ChromaSums[a] += (int)(JpegQuantTables.ChromaTables[a].values[b]);
					JpegQuantTables.LumaSums[a] += (int)(JpegQuantTables.LumaTables[a].values[b]);
				}
			}
		}
	}
