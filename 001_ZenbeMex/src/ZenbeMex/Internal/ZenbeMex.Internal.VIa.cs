/*
 * Pairs a property value with the value it replaced and with the GGa that created it. Each ApplyTo
 * method passes the base class's f() result and its target to the creator's matching method, so
 * the creator decides how the target changes.
 */
using System.Runtime.CompilerServices;
using ZenbeMex.Drawing;
using ZenbeMex.Fonts;
using ZenbeMex.Internal;
using ZenbeMex.Tables;

namespace ZenbeMex.Internal;

internal sealed class AppliedPropertyValue : UIa
{
	private readonly RGa oldValue;

	private readonly GGa creator;

	[SpecialName]
	internal override string UIa1RIe()
	{
		return creator.l();
	}

	/// <summary>
	/// newValue and isReadOnly go to the base constructor. Only creator and oldValue are kept here.
	/// </summary>
	internal AppliedPropertyValue(GGa creator, RGa newValue, bool isReadOnly, RGa oldValue)
		: base(newValue, isReadOnly)
	{
		this.creator = creator;
		this.oldValue = oldValue;
	}

	internal void ApplyToTable(Table table)
	{
		creator.GGa1RIf(f(), table);
	}

	internal void ApplyToRow(ZenbeMex.Tables.Row row)
	{
		creator.GGa1RIg(f(), row);
	}

	internal void ApplyToCellFormat(CellFormat cellFormat)
	{
		creator.GGa1RIh(f(), cellFormat);
	}

	internal void ApplyToDocument(ZenbeMex.Document document)
	{
		creator.GGa1RIi(f(), document);
	}

	internal void ApplyToShape(Shape shape)
	{
		creator.GGa1RIj(f(), shape);
	}

	internal void ApplyToShapeAlternate(Shape shape)
	{
		creator.GGa1RIk(f(), shape);
	}

	/// <summary>
	/// Returns the oldValue given at construction; nothing in this class changes it.
	/// </summary>
	internal RGa GetOldValue()
	{
		return oldValue;
	}
}
