/// <summary>
/// Reads table style options from a field reader, starting from Default. If the current value has
/// content, the options are replaced with ToOptions of that value parsed as an integer. The method
/// then walks the named entries. For each of six recognised names it calls fixer.cetk() and passes
/// one flag (32, 128, 256, 64, 512 or 1024) and a boolean read from the entry to BitOps2.ekog.
/// Other names are skipped.
/// </summary>
internal sealed class TableStyleParser {
	internal static ZenbeMex.Tables.TableStyleOptions ParseStyleOptions(WordsFieldReader reader, CompatibilityFixer fixer) {
		ZenbeMex.Tables.TableStyleOptions options = ZenbeMex.Tables.TableStyleOptions.Default;
		string value = reader.ReadCurrentValue();
		if (TextUtilities.HasContent(value)) {
			options = TableStyleHelper.ToOptions(ValueConverters.ParseInt(value));
		}

		while (reader.aavb()) {
			string name = reader.aavj();
			if (name == StringTable.cgza(1247571147)) {
				fixer.cetk();
				options = (ZenbeMex.Tables.TableStyleOptions) BitOps2.ekog((int) options, 32, reader.ReadBoolFromCurrent());
			} else if (name == StringTable.cgza(1247571140)) {
				fixer.cetk();
				options = (ZenbeMex.Tables.TableStyleOptions) BitOps2.ekog((int) options, 128, reader.ReadBoolFromCurrent());
			} else if (name == StringTable.cgza(1247571114)) {
				fixer.cetk();
				options = (ZenbeMex.Tables.TableStyleOptions) BitOps2.ekog((int) options, 256, reader.ReadBoolFromCurrent());
			} else if (name == StringTable.cgza(1247571097)) {
				fixer.cetk();
				options = (ZenbeMex.Tables.TableStyleOptions) BitOps2.ekog((int) options, 64, reader.ReadBoolFromCurrent());
			} else if (name == StringTable.cgza(1247571083)) {
				fixer.cetk();
				// For this flag and the next one, the boolean is negated before ekog receives it.
				options = (ZenbeMex.Tables.TableStyleOptions) BitOps2.ekog((int) options, 512, !reader.ReadBoolFromCurrent());
			} else if (name == StringTable.cgza(1247571077)) {
				fixer.cetk();
				options = (ZenbeMex.Tables.TableStyleOptions) BitOps2.ekog((int) options, 1024, !reader.ReadBoolFromCurrent());
			}
		}

		return options;
	}
}
