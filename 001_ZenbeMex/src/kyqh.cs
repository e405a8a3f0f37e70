/*
 * Checks whether a pair provider or a brush carries a value, and maps dash styles onto strokes.
 * HasValue on a provider is true when its first item is present and not an identity; otherwise
 * HasValue is applied to the second item. A Brush4 counts when it is non-null and cmcv() is
 * non-zero. DashStyleStroke passes the short styles to the stroke as System.Drawing dash styles
 * and the remaining styles as arrays of dash and gap lengths.
 */
using System;
using System.Drawing.Imaging;

internal static class EmptinessChecks
{
	public static bool HasValue(IPairProvider2 provider)
	{
		if (!HasDirectValue(provider))
		{
			return HasNestedValue(provider);
		}
		return true;
	}
	public static bool HasDirectValue(IPairProvider2 provider)
	{
		return provider.GetFirst() != null && !provider.GetFirst().IsIdentity();
	}
	public static bool HasNestedValue(IPairProvider2 provider)
	{
		return HasValue(provider.GetSecond());
	}
	public static bool HasValue(Brush4 brush)
	{
		if (brush == null)
		{
			return false;
		}
		return brush.cmcv() != 0;
	}
}
internal sealed class DashStyleStroke : DashFormat
{
	private ZenbeMex.Drawing.DashStyle dashStyle;
	/// <summary>
	/// Each array alternates dash and gap lengths; DashDot, for example, is a dash of 4, a gap of
	/// 3, a dot of 1 and a gap of 3.
	/// </summary>
	private static readonly float[] DashDotPattern = new float[4] { 4f, 3f, 1f, 3f };
	private static readonly float[] DashPattern = new float[2] { 4f, 3f };
	private static readonly float[] DotPattern = new float[2] { 1f, 3f };
	private static readonly float[] LongDashDotDotPattern = new float[6] { 8f, 3f, 1f, 3f, 1f, 3f };
	private static readonly float[] LongDashDotPattern = new float[4] { 8f, 3f, 1f, 3f };
	private static readonly float[] LongDashPattern = new float[2] { 8f, 3f };
	public DashStyleStroke()
	{
	}
	internal override void ApplyTo(StrokeStyle stroke)
	{
		switch (GetDashStyle())
		{
		case ZenbeMex.Drawing.DashStyle.Solid:
			stroke.eiae(System.Drawing.Drawing2D.DashStyle.Solid);
			break;
		case ZenbeMex.Drawing.DashStyle.ShortDash:
			stroke.eiae(System.Drawing.Drawing2D.DashStyle.Dash);
			break;
		case ZenbeMex.Drawing.DashStyle.ShortDashDot:
			stroke.eiae(System.Drawing.Drawing2D.DashStyle.DashDot);
			break;
		case ZenbeMex.Drawing.DashStyle.ShortDashDotDot:
			stroke.eiae(System.Drawing.Drawing2D.DashStyle.DashDotDot);
			break;
		case ZenbeMex.Drawing.DashStyle.ShortDot:
			stroke.eiae(System.Drawing.Drawing2D.DashStyle.Dot);
			break;
		case ZenbeMex.Drawing.DashStyle.Dash:
			stroke.eiae(DashPattern);
			break;
		case ZenbeMex.Drawing.DashStyle.DashDot:
			stroke.eiae(DashDotPattern);
			break;
		case ZenbeMex.Drawing.DashStyle.Dot:
			stroke.eiae(DotPattern);
			break;
		case ZenbeMex.Drawing.DashStyle.LongDash:
			stroke.eiae(LongDashPattern);
			break;
		case ZenbeMex.Drawing.DashStyle.LongDashDot:
			stroke.eiae(LongDashDotPattern);
			break;
		case ZenbeMex.Drawing.DashStyle.LongDashDotDot:
			stroke.eiae(LongDashDotDotPattern);
			break;
		default:
			// Any style outside the eleven listed throws rather than falling back to solid.
			throw new ArgumentOutOfRangeException();
		}
	}
	internal override DashFormat Clone()
	{
		DashStyleStroke clone = new DashStyleStroke();
		clone.SetDashStyle(GetDashStyle());
		return clone;
	}
	public override bool Equals(object obj)
	{
		if (obj == this)
		{
			return true;
		}
		// The cast below relies on ArgumentGuard.byjo accepting obj; equality then needs both the
		// same kind and the same dash style.
		if (!ArgumentGuard.byjo(this, obj))
		{
			return false;
		}
		DashStyleStroke other = (DashStyleStroke)obj;
		if (other.GetKind() == GetKind())
		{
			return other.GetDashStyle() == GetDashStyle();
		}
		return false;
	}
	public override int GetHashCode()
	{
		// Combines the same two fields that Equals compares, so equal strokes hash alike.
		return GetKind().GetHashCode() ^ GetDashStyle().GetHashCode();
	}
	internal ZenbeMex.Drawing.DashStyle GetDashStyle()
	{
		return dashStyle;
	}
	internal void SetDashStyle(ZenbeMex.Drawing.DashStyle value)
	{
		dashStyle = value;
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal override FillType GetKind()
	{
		// Every dash-style stroke reports kind 1, and both Equals and GetHashCode include it.
		return (FillType)1;
	}
}
