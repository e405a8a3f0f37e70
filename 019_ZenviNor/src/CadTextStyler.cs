/// <summary>
/// Represents a object writer class with Text format.
/// </summary>
internal class CadTextStyler : CadEntityHandler2
{
	/// <summary>
	/// Text instance.
	/// </summary>
	private ZenviNor.FileFormats.Cad.CadObjects.CadText text;

	/// <summary>
	/// Initializes a new instance of the <see cref="CadTextStyler" /> class.
	/// </summary>
	/// <param name="entity">The text instance.</param>
	/// <param name="type">Type code of entity.</param>
	/// <param name="data">The data passed to the base handler.</param>
	public CadTextStyler(ZenviNor.FileFormats.Cad.CadObjects.CadText entity, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType type, DimensionData data)
		: base(entity, type, data)
	{
		SetText(entity);
	}

	protected ZenviNor.FileFormats.Cad.CadObjects.CadText GetText()
	{
		return text;
	}

	protected void SetText(ZenviNor.FileFormats.Cad.CadObjects.CadText value)
	{
		text = value;
	}

	/// <summary>
	/// Reads the style for entity.
	/// </summary>
	/// <param name="cntrfile">The entity collection.</param>
	public override void ReadExtraData(EntityCollection cntrfile)
	{
		base.ReadExtraData(cntrfile);
		// Only references with code 5 are taken as a style link; the first one that resolves wins.
		foreach (HandleEntry hand in GetReferences())
		{
			if (hand.GetCode() == 5)
			{
				TextStyleRecord2 st = cntrfile.FindByHandle(hand.GetHandle()) as TextStyleRecord2;
				// Skip if style is not found
				if (st == null)
					continue;
				// This overwrites any style the base read may already have set.
				GetText().StyleType = st.GetStyle().StyleName;
				// Later code-5 references are ignored once a style has been applied.
				break;
			}
		}
	}

	/// <summary>
	/// Runs the pre- and post-checks of the object.
	/// </summary>
	/// <returns>Always <c>true</c>.</returns>
	public override bool HasExtendedData()
	{
		OnBeforeWrite();
		OnAfterWrite();
		return true;
	}

	/// <summary>
	/// Assigns the text from the specified entity.
	/// </summary>
	/// <param name="baseinstance">Base instance for creation.</param>
	protected override void OnEntityAssigned(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase baseinstance)
	{
		// The cast throws if the base instance is not a CadText.
		SetText((ZenviNor.FileFormats.Cad.CadObjects.CadText)baseinstance);
	}

	/// <summary>
	/// Pre-checks the content of object.
	/// </summary>
	protected virtual void OnBeforeWrite()
	{
	}

	/// <summary>
	/// Post-checks the content of object.
	/// </summary>
	protected virtual void OnAfterWrite()
	{
	}

	/// <summary>
	/// Runs the pre- and post-checks of the common content.
	/// </summary>
	/// <param name="stream">The bit writer.</param>
	/// <returns>Always <c>true</c>.</returns>
	protected override bool HasExtraData(BitWriter5 stream)
	{
		OnEntryStart();
		OnEntryEnd();
		return true;
	}

	/// <summary>
	/// Pre-checks the common content.
	/// </summary>
	protected virtual void OnEntryStart()
	{
	}

	/// <summary>
	/// Post-checks the common content.
	/// </summary>
	protected virtual void OnEntryEnd()
	{
	}

	/// <summary>
	/// Gets the label of the entity.
	/// </summary>
	/// <returns>Returns the entity label.</returns>
	internal override string ReadText()
	{
		return ReadLabel();
	}

	/// <summary>
	/// Sets the label of the entity.
	/// </summary>
	/// <param name="value">The label of the entity.</param>
	internal override void WriteText(string value)
	{
		WriteLabel(value);
	}
}
