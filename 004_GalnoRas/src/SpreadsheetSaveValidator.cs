/*
 * Checks the current save options against a table of spreadsheet formats per signature type, and
 * calls ascg with a WRONGSAVEFORMATTYPE key and the format name when the chosen format is listed
 * for the current type.
 */
using System.Collections.Generic;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class SpreadsheetSaveValidator : SignatureProviderBase
{
	/// <summary>
	/// Each list holds the formats that trigger the message for that type; for example a Stamp
	/// saved as Csv matches, while a Stamp saved as Ods does not.
	/// </summary>
	internal static readonly Dictionary<SignatureType, List<SpreadsheetSaveFileFormat>> SaveFormatsByType = new Dictionary<SignatureType, List<SpreadsheetSaveFileFormat>>
	{
		{
			SignatureType.Barcode,
			new List<SpreadsheetSaveFileFormat>
			{
				SpreadsheetSaveFileFormat.Numbers,
				SpreadsheetSaveFileFormat.Ods,
				SpreadsheetSaveFileFormat.Ots
			}
		},
		{
			SignatureType.QrCode,
			new List<SpreadsheetSaveFileFormat>
			{
				SpreadsheetSaveFileFormat.Numbers,
				SpreadsheetSaveFileFormat.Ods,
				SpreadsheetSaveFileFormat.Ots
			}
		},
		{
			SignatureType.Stamp,
			new List<SpreadsheetSaveFileFormat>
			{
				SpreadsheetSaveFileFormat.Csv,
				SpreadsheetSaveFileFormat.Garvira
			}
		},
		{
			SignatureType.Text,
			new List<SpreadsheetSaveFileFormat>
			{
				SpreadsheetSaveFileFormat.Numbers,
				SpreadsheetSaveFileFormat.Ods,
				SpreadsheetSaveFileFormat.Ots,
				SpreadsheetSaveFileFormat.Csv,
				SpreadsheetSaveFileFormat.Garvira
			}
		},
		{
			SignatureType.Image,
			new List<SpreadsheetSaveFileFormat> { SpreadsheetSaveFileFormat.Csv }
		}
	};

	public override void ValidateSaveFormat()
	{
		ascg(true);
		// Nothing further happens when the options are not SpreadsheetSaveOptions or the type
		// returned by bbvl has no entry in the table.
		if (bbvm() is SpreadsheetSaveOptions spreadsheetSaveOptions && SaveFormatsByType.ContainsKey(bbvl()) && SaveFormatsByType[bbvl()].Contains(spreadsheetSaveOptions.FileFormat))
		{
			ascg("GALNORAS.SIGNATURE.PROVIDER.WRONGSAVEFORMATTYPE", new string[] { spreadsheetSaveOptions.FileFormat.ToString() });
		}
	}
}
