/*
 * Maps the seven FontVariantCaps values to their hyphenated CSS keywords and back. TryParse
 * lower-cases its input and also accepts underscore spellings for the multi-word values. Both
 * directions throw ArgumentException on anything unknown.
 */
using System;

internal sealed class FontVariantCapsConverter : EnumConverterBase<Aspose.Css.Model.Type.FontVariantCaps>
{
	/// <summary>
	/// Формирует строковое представление параметра
	/// </summary>
	/// <param name="value">Параметр</param>
	/// <returns>Строка</returns>
	public override string ToString(Aspose.Css.Model.Type.FontVariantCaps value)
	{
		// Any value outside the seven named members, such as a cast integer, falls through to the
		// throw.
		switch (value)
		{
			case Aspose.Css.Model.Type.FontVariantCaps.Normal:
				return "normal";
			case Aspose.Css.Model.Type.FontVariantCaps.SmallCaps:
				return "small-caps";
			case Aspose.Css.Model.Type.FontVariantCaps.AllSmallCaps:
				return "all-small-caps";
			case Aspose.Css.Model.Type.FontVariantCaps.PetiteCaps:
				return "petite-caps";
			case Aspose.Css.Model.Type.FontVariantCaps.AllPetiteCaps:
				return "all-petite-caps";
			case Aspose.Css.Model.Type.FontVariantCaps.TitlingCaps:
				return "titling-caps";
			case Aspose.Css.Model.Type.FontVariantCaps.Unicase:
				return "unicase";
		}
		throw new ArgumentException(StringTable.GetString(1522930929));
	}

	/// <summary>
	/// Преобразует строковые данные в enum
	/// </summary>
	/// <param name="value">Cтроковые данные</param>
	/// <param name="output">Eenum</param>
	public override bool TryParse(string value, out Aspose.Css.Model.Type.FontVariantCaps output)
	{
		// Lower-casing lets "Small-Caps" and "SMALL_CAPS" both parse to SmallCaps.
		switch (value.ToLower())
		{
			case "normal":
				output = Aspose.Css.Model.Type.FontVariantCaps.Normal;
				return true;
			case "small-caps":
			case "small_caps":
				output = Aspose.Css.Model.Type.FontVariantCaps.SmallCaps;
				return true;
			case "all-small-caps":
			case "all_small_caps":
				output = Aspose.Css.Model.Type.FontVariantCaps.AllSmallCaps;
				return true;
			case "petite-caps":
			case "petite_caps":
				output = Aspose.Css.Model.Type.FontVariantCaps.PetiteCaps;
				return true;
			case "all-petite-caps":
			case "all_petite_caps":
				output = Aspose.Css.Model.Type.FontVariantCaps.AllPetiteCaps;
				return true;
			case "titling-caps":
			case "titling_caps":
				output = Aspose.Css.Model.Type.FontVariantCaps.TitlingCaps;
				return true;
			case "unicase":
				output = Aspose.Css.Model.Type.FontVariantCaps.Unicase;
				return true;
		}
		// Unmatched text throws instead of returning false, so a call that returns always returns
		// true.
		throw new ArgumentException(StringTable.GetString(1522930929));
	}
}
