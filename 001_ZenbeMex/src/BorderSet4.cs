/// <summary>
/// Holds three optional ColorSource borders (primary, secondary and tertiary) behind getters and
/// setters. Any of them may be null, and IsEmpty and Clone both treat a null border as absent.
/// </summary>
internal sealed class BorderSet4
{
	public BorderSet4()
	{
	}

	internal BorderSet4 Clone()
	{
		// MemberwiseClone copies all three references first, then each non-null one is replaced by
		// its own aemr() result; null borders stay null in the copy.
		BorderSet4 copy = (BorderSet4)base.MemberwiseClone();
		if (this.primaryBorder != null)
		{
			copy.primaryBorder = this.primaryBorder.aemr();
		}
		if (this.secondaryBorder != null)
		{
			copy.secondaryBorder = this.secondaryBorder.aemr();
		}
		if (this.tertiaryBorder != null)
		{
			copy.tertiaryBorder = this.tertiaryBorder.aemr();
		}
		return copy;
	}

	internal ColorSource GetPrimaryBorder()
	{
		return this.primaryBorder;
	}

	internal void SetPrimaryBorder(ColorSource value)
	{
		this.primaryBorder = value;
	}

	internal ColorSource GetSecondaryBorder()
	{
		return this.secondaryBorder;
	}

	internal void SetSecondaryBorder(ColorSource value)
	{
		this.secondaryBorder = value;
	}

	internal ColorSource GetTertiaryBorder()
	{
		return this.tertiaryBorder;
	}

	internal void SetTertiaryBorder(ColorSource value)
	{
		this.tertiaryBorder = value;
	}

	public bool IsEmpty()
	{
		// True only when all three borders are null, so a single set border makes the set
		// non-empty.
		return this.primaryBorder == null && this.secondaryBorder == null && this.tertiaryBorder == null;
	}

	private ColorSource primaryBorder;

	private ColorSource secondaryBorder;

	private ColorSource tertiaryBorder;
}
