/// <summary>
/// Writes dimension style values through the base writer hooks in a fixed order: post strings and
/// distance doubles, then toggle flags and small ints, then text and unit values with a color
/// block, then lineweights. Numeric toggles are turned into flags. Dimtol, Dimlim, Dimtih, Dimtoh
/// and the suppress settings count as set only when positive, while the later toggles count as set
/// when nonzero. CollectReferences adds four reactor entries with code 5, one each for the leader
/// block, block, first block and second block handles. Handle strings that do not parse still add
/// an entry that carries only the code.
/// </summary>
internal class DimStyleReader : DimStyleRecord
{
	protected override void ReadEntries()
	{
		WriteString(DimStyleTable().Dimpost);
		WriteString(DimStyleTable().Dimapost);
		WriteDouble(DimStyleTable().Dimscale);
		WriteDouble(DimStyleTable().Dimasz);
		WriteDouble(DimStyleTable().Dimexo);
		WriteDouble(DimStyleTable().Dimdli);
		WriteDouble(DimStyleTable().Dimexe);
		WriteDouble(DimStyleTable().Dimrnd);
		WriteDouble(DimStyleTable().Dimdle);
		WriteDouble(DimStyleTable().Dimtp);
		WriteDouble(DimStyleTable().Dimtm);
	}

	protected override void ReadExtensions()
	{
		WriteFlag(DimStyleTable().Dimtol > 0);
		WriteFlag(DimStyleTable().Dimlim > 0);
		WriteFlag(DimStyleTable().Dimtih > 0);
		WriteFlag(DimStyleTable().Dimtoh > 0);
		WriteFlag(DimStyleTable().Dimse1 > 0);
		WriteFlag(DimStyleTable().Dimse2 > 0);
		WriteSmallInt(DimStyleTable().Dimtad);
		WriteSmallInt(DimStyleTable().Dimzin);
		WriteSmallInt(DimStyleTable().Dimazin);
	}

	protected override void ReadDimensionValues()
	{
		WriteDouble(DimStyleTable().Dimtxt);
		WriteDouble(DimStyleTable().Dimcen);
		WriteDouble(DimStyleTable().Dimtsz);
		WriteDouble(DimStyleTable().Dimaltf);
		WriteDouble(DimStyleTable().Dimlfac);
		WriteDouble(DimStyleTable().Dimtvp);
		WriteDouble(DimStyleTable().Dimtfac);
		WriteDouble(DimStyleTable().Dimgap);
		WriteDouble(DimStyleTable().Dimaltrnd);
		WriteFlag(DimStyleTable().Dimalt != 0);
		WriteSmallInt(DimStyleTable().Dimaltd);
		WriteFlag(DimStyleTable().Dimtofl != 0);
		WriteFlag(DimStyleTable().Dimsah != 0);
		WriteFlag(DimStyleTable().Dimtix != 0);
		WriteFlag(DimStyleTable().Dimsoxd != 0);
		WriteColorSettings();
		WriteSmallInt(DimStyleTable().Dimdec);
		WriteSmallInt(DimStyleTable().Dimtdec);
		WriteSmallInt(DimStyleTable().Dimaltu);
		WriteSmallInt(DimStyleTable().Dimalttd);
		WriteSmallInt(DimStyleTable().Dimaunit);
		WriteSmallInt(DimStyleTable().Dimfrac);
		WriteSmallInt(DimStyleTable().Dimlunit);
		WriteSmallInt(DimStyleTable().Dimdsep);
		WriteSmallInt(DimStyleTable().Dimtmove);
		WriteSmallInt(DimStyleTable().Dimjust);
		WriteFlag(DimStyleTable().Dimsd1 != 0);
		WriteFlag(DimStyleTable().Dimsd2 != 0);
		WriteSmallInt(DimStyleTable().Dimtolj);
		WriteSmallInt(DimStyleTable().Dimtzin);
		WriteSmallInt(DimStyleTable().Dimaltz);
		WriteSmallInt(DimStyleTable().Dimalttz);
		WriteFlag(DimStyleTable().Dimupt != 0);
		WriteSmallInt(DimStyleTable().Dimatfit);
	}

	protected override void ReadOwners()
	{
		WriteSmallInt(DimStyleTable().Dimlwd);
		WriteSmallInt(DimStyleTable().Dimlwe);
	}

	protected virtual void WriteColorSettings()
	{
		WriteColor(DimStyleTable().Dimclrd);
		WriteColor(DimStyleTable().Dimclre);
		WriteColor(DimStyleTable().Dimclrt);
		WriteSmallInt(DimStyleTable().Dimadec);
	}

	public override void CollectReferences(ItemCollection12 items)
	{
		base.CollectReferences(items);
		GetReactors().Add(CreateHexHandleRecord(5, DimStyleTable().Dimldrblk));
		GetReactors().Add(CreateHexHandleRecord(5, DimStyleTable().DimblkHandle));
		GetReactors().Add(CreateHexHandleRecord(5, DimStyleTable().Dimblk1Handle));
		GetReactors().Add(CreateHexHandleRecord(5, DimStyleTable().Dimblk2Handle));
	}
}
