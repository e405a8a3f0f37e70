/// <summary>
/// Holds table-level settings: getter and setter pairs for a style name, alignment, auto-fit and
/// preferred width, a BorderFormat made once, and public Title and Description fields. New
/// instances start with auto-fit off and Auto width. Style name, title and description start null,
/// and alignment holds the enum's zero value.
/// </summary>
internal sealed class TableLayoutOptions : ContextBase2
{
		private string styleName;
		private ZenbeMex.Tables.TableAlignment alignment;
		private bool allowAutoFit;
		private ZenbeMex.Tables.PreferredWidth widthPreference;
		private readonly BorderFormat cellOptions;
		internal string Title;
		internal string Description;

		internal TableLayoutOptions()
		{
			cellOptions = new BorderFormat();
			SetAllowAutoFit(false);
			SetWidthPreference(ZenbeMex.Tables.PreferredWidth.Auto);
		}

		internal string GetStyleName()
		{
			return styleName;
		}

		internal void SetStyleName(string value)
		{
			styleName = value;
		}

		internal ZenbeMex.Tables.TableAlignment GetAlignment()
		{
			return alignment;
		}

		internal void SetAlignment(ZenbeMex.Tables.TableAlignment value)
		{
			alignment = value;
		}

		internal bool GetAllowAutoFit()
		{
			return allowAutoFit;
		}

		internal void SetAllowAutoFit(bool value)
		{
			allowAutoFit = value;
		}

		internal ZenbeMex.Tables.PreferredWidth GetWidthPreference()
		{
			return widthPreference;
		}

		internal void SetWidthPreference(ZenbeMex.Tables.PreferredWidth value)
		{
			widthPreference = value;
		}

		/// <summary>
		/// Returns the same instance each time, so callers change cell options in place; the field
		/// cannot be reassigned.
		/// </summary>
		internal BorderFormat GetCellOptions()
		{
			return cellOptions;
		}
}
