/*
 * Decides whether a stream is delimiter-separated text by scanning its lines with one sn instance
 * shared across the whole scan. DetectDelimiter checks the limits for each line, feeds the line
 * character by character through ParseLine into ProcessQuote or ProcessChar, and then lets
 * IsInconsistent stop the scan early. Its int? result is the value state.fnk() holds at that
 * point.
 */
namespace GalnoRas.Parser.Detectors.MediaType
{
	using System;
	using System.Collections.Generic;
	using System.IO;

	using GalnoRas.Parser.Internal;

	public sealed partial class CsvMediaTypeDetector : MediaTypeDetector
	{
		readonly static string[] dsv;
		readonly static IList<int> dsw;
		readonly int? maxLineLength;
		readonly int? maxLinesCount;

		public CsvMediaTypeDetector(int? maxLinesCount, int? maxLineLength)
		{
			this.maxLinesCount = maxLinesCount;
			this.maxLineLength = maxLineLength;
		}

		protected override string DetectByExt(string ext)
		{
			switch (ext)
			{
				case ".CSV":
					return "text/csv";
				default:
					return default(string);
			}
		}

		protected override bool CheckMediaType(string mediaType) => Array.IndexOf(dsv, mediaType) > -1;

		protected override string DetectByContent(Stream stream)
		{
			stream.Seek(0L, SeekOrigin.Begin);

			var delimiter = DetectDelimiter(stream);
			// Only a result found in dsw yields a type: 9 gives "text/tab-separated-values", any
			// other dsw value gives "text/csv", and null or a value outside dsw gives null.
			return delimiter.HasValue && dsw.Contains(delimiter.Value) ? ((delimiter.GetValueOrDefault() == 9) && (delimiter.HasValue) ? "text/tab-separated-values" : "text/csv") : default(string);
		}

		static void ParseLine(StringReader reader, CsvMediaTypeDetector.sn state)
		{
			for (int num = reader.Read(); num != -1; num = reader.Read())
			{
				// Character 34 goes to ProcessQuote along with the reader, so that method can Peek
				// at the next character.
				if (num == 34)
				{
					ProcessQuote(reader, state);
				}
				else
				{
					ProcessChar(num, state);
				}
			}
		}

		static void ProcessChar(int character, CsvMediaTypeDetector.sn state)
		{
			// Characters in dsw count only while state.fnj() is false, and the first one seen
			// while fnk() is empty is stored through dti.
			if (!state.fnj() && dsw.Contains(character))
			{
				int? num = state.fnk();

				if (!num.HasValue)
				{
					state.dti(new int?(character));
				}

				num = state.fnk();
				int num2 = character;
				// A match with the stored value adds one to dtk(), sets the dtj int to 0 and
				// toggles the dtj bool. A non-matching character 32 is ignored while fnm() is 0.
				if (num.GetValueOrDefault() == num2 && (num != null))
				{
					state.dtk(state.dtk() + 1);
					state.dtj(0);
					state.dtj(!state.dtj());
				}
				else if (character != 32 || state.fnm() > 0)
				{
					state.dtj(true);
					state.dtj(state.fnm() + 1);
				}
			}
			else
			{
				state.dtj(state.fnm() + 1);
			}
		}

		static void ProcessQuote(StringReader reader, CsvMediaTypeDetector.sn state)
		{
			// Outside the fnj() state, 34 takes effect only when fnm() is 0. Inside it, a 34
			// followed by another 34 is consumed as one character, while a lone 34 sets both bools
			// false and the dtj int to 0.
			if (!state.fnj())
			{
				if (state.fnm() == 0)
				{
					state.dti(true);
				}
			}
			else
			{
				if (reader.Peek() == 34)
				{
					reader.Read();
					state.dtj(state.fnm() + 1);
					return;
				}

				state.dti(false);
				state.dtj(false);
				state.dtj(0);
			}
		}

		static bool IsInconsistent(CsvMediaTypeDetector.sn state)
		{
			// The first pass, with dti() at 0, only records dtk() through dtl. On later passes, a
			// dtk() that differs from that record calls dti(null) and makes this return true.
			bool flag = state.dti() == 0 || state.dtl() == state.dtk();

			if (!flag)
			{
				state.dti(default(int?));
			}
			else
			{
				state.dtl(state.dtk());
			}
			return !flag;
		}

		int? DetectDelimiter(Stream stream)
		{
			using (var reader = new hl(stream, true))
			{
				var line = reader.ReadLine();
				var state = new sn();

				while (line != null)
				{
					state.dti(false);
					state.dtj(false);

					// Limits are checked before a line is parsed, so an overlong line is never
					// read character by character.
					if (IsLimitExceeded(line, state))
					{
						return state.fnk();
					}

					using (var stringReader = new StringReader(line))
					{
						state.fnl();
						ParseLine(stringReader, state);
						if (IsInconsistent(state))
						{
							return state.fnk();
						}
					}

					line = reader.ReadLine();
					state.dti(state.dti() + 1);
				}

				return state.fnk();
			}
		}

		bool IsLimitExceeded(string line, CsvMediaTypeDetector.sn state)
		{
			bool flag = maxLineLength.HasValue && line.Length > maxLineLength.Value;
			// With maxLinesCount 10, the scan stops after ten lines, when dti() (set to 0 in the
			// constructor and raised once per line) reaches 10. An overlong line also calls
			// dti(null) first; a stop on the line count does not.
			bool flag2 = maxLinesCount.HasValue && state.dti() >= (maxLinesCount ?? 0);

			if (flag)
			{
				state.dti(default(int?));
			}

			return flag || flag2;
		}

		sealed partial class sn
		{
			private int dtb;
			private bool dtc;
			private bool dtd;
			private int dte;
			private int? dtf;
			private int dtg;
			private int dth;

			public sn()
			{
				dti(false);
				dtj(false);
				dtj(0);
				dtk(0);
				dti(0);
			}
		}
	}
}
