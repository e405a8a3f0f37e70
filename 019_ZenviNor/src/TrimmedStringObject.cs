using System;
using ZenviNor.FileFormats.Dwf.Whip;
using ZenviNor.FileFormats.Dwf.Whip.Objects;

/// <summary>
/// Represents the info whip object.
/// </summary>
internal sealed class TrimmedStringObject : DwfWhipObject
{
	private MaterializeStage stage;
	private DwfString value;

	/// <summary>
	/// Initializes a new instance of the <see cref="TrimmedStringObject"/> class.
	/// </summary>
	public TrimmedStringObject()
	{
		this.SetStage(MaterializeStage.EatingInitialWhitespace);
		this.SetText(new DwfString());
	}

	/// <summary>
	/// Gets the materialization stage.
	/// </summary>
	public MaterializeStage GetStage()
	{
		return this.stage;
	}

	private void SetStage(MaterializeStage value)
	{
		this.stage = value;
	}

	/// <summary>
	/// Gets the <see cref="DwfString"/> contained in this instance of <see cref="TrimmedStringObject"/>.
	/// </summary>
	public DwfString GetText()
	{
		return this.value;
	}

	private void SetText(DwfString value)
	{
		this.value = value;
	}

	/// <summary>
	/// Stages run in order: leading whitespace, then the string, then the rest of the opcode. Each
	/// step advances the stage, so one call completes all three and ends back at the initial stage,
	/// ready for the next record.
	/// </summary>
	internal override void Write(WhipReader reader, IWhipDataReader dataReader)
	{
		base.Write(reader, dataReader);

		// Only info opcodes can be materialized here; base.Write has already run when this check
		// throws.
		if (reader.GetTokenKind() != ObjectKind.Info)
		{
			throw new Exception("Can't materialize intance of DwfWhipObject on non-info whip opcode.");
		}

		if (this.GetStage() == MaterializeStage.EatingInitialWhitespace)
		{
			dataReader.TryEatWhitespace();
			this.SetStage(MaterializeStage.GatheringString);
		}

		if (this.GetStage() == MaterializeStage.GatheringString)
		{
			this.GetText().Materialize(dataReader);
			this.SetStage(MaterializeStage.EatingEndWhitespace);
		}

		if (this.GetStage() == MaterializeStage.EatingEndWhitespace)
		{
			reader.WriteTo(dataReader);
			this.SetStage(MaterializeStage.EatingInitialWhitespace);
		}

		this.IsMaterialized = true;
	}

	internal override void Feed(WhipReader reader, byte[] buffer)
	{
		base.Feed(reader, buffer);
	}
}
