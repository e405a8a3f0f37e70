/*
 * Fills a CoderBase value store from the cell data's Source and exposes getter and setter method
 * pairs over it. Most setters write the store and then call NotifyPropertyChanged with a
 * PropertyId. IsVisible instead goes through SetProperty. MapFlagToBit gives each PropertyId a
 * power-of-two bit from 1 to 1024, or 0.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Security.Cryptography;
using System.Windows.Forms;

internal sealed class ConfigurationView : ShapeElement3
{
	internal ConfigurationView(CellData cellData) : base(cellData)
	{
		Values = new CoderBase();
	}
	internal override void LoadFromSource()
	{
		// With a null Source nothing happens: Values keeps its constructor defaults and Status is
		// not set to Ready.
		if (Source != null)
		{
			Delay = 40;
			Values.FillColor = -2147483630;
			Values.LineColor = -2147483633;
			Values.Caption = Source.BuildShapeName();
			// Width and height are read in points and converted by UnitConverter3.FromPoints.
			Values.Width = UnitConverter3.FromPoints(Source.GetWidthPoints());
			Values.Height = UnitConverter3.FromPoints(Source.GetHeightPoints());
			Status = StatusCodes.Ready;
			CreateToolTip();
		}
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override ValueKind7 GetDefaultState()
	{
		return 0;
	}
	public string Label()
	{
		return Values.Caption;
	}
	public void Label(string text)
	{
		Values.Caption = text;
		NotifyPropertyChanged(PropertyId.Caption);
	}
	public Alignment6 Mode()
	{
		return (Alignment6)Values.AlignmentValue;
	}
	public void Mode(Alignment6 alignment)
	{
		Values.AlignmentValue = (int)alignment;
		NotifyPropertyChanged(PropertyId.TextAlign);
	}
	public byte[] Payload()
	{
		return Values.Data;
	}
	public void Payload(byte[] data)
	{
		Values.Data = data;
		NotifyPropertyChanged(PropertyId.Picture);
	}
	public char Delimiter()
	{
		return Values.DelimiterChar;
	}
	public void Delimiter(char delimiter)
	{
		Values.DelimiterChar = delimiter;
		// Changing the delimiter is reported as an Accelerator property change.
		NotifyPropertyChanged(PropertyId.Accelerator);
	}
	public bool IsVisible2()
	{
		return GetProperty(PropertyId.Visible);
	}
	public void IsVisible(bool visible)
	{
		SetProperty(PropertyId.Visible, visible);
	}
	public bool IsLocked2()
	{
		return Values.GetFlag(FlagId.Locked);
	}
	public void IsLocked(bool locked)
	{
		Values.SetFlag(FlagId.Locked, locked);
		NotifyPropertyChanged(PropertyId.Locked);
	}
	internal override int MapFlagToBit(PropertyId propertyId)
	{
		// Returns 0 both for the listed ids below and for any id not named, so a 0 result cannot
		// tell them apart.
		switch (propertyId)
		{
		case PropertyId.Accelerator:
			return 256;
		case PropertyId.Picture:
			return 128;
		case PropertyId.Enabled:
			return 64;
		case PropertyId.MouseIcon:
			return 32;
		case PropertyId.TextAlign:
			return 16;
		case PropertyId.Caption:
			return 8;
		case PropertyId.Locked:
			return 4;
		case PropertyId.BackStyle:
			return 2;
		case PropertyId.BackColor:
			return 1;
		case PropertyId.Visible:
			// Visible and WordWrap take 512 and 1024, above the run from 1 to 256.
			return 512;
		case PropertyId.BorderColor:
		case PropertyId.BorderStyle:
		case PropertyId.Font:
		case PropertyId.ForeColor:
		case PropertyId.PicturePosition:
		case PropertyId.SpecialEffect:
		case PropertyId.MousePointer:
			return 0;
		case PropertyId.WordWrap:
			return 1024;
		default:
			return 0;
		}
	}
}
