/*
 * Turns one shadow effect into a group of mapped versions of a shape. BuildShadowStack derives a
 * primary ShadowEffect from the source's fill, distance and blur, then adjusts it by preset. For
 * some presets it also pushes a second effect whose colour CreateLightenedColor lightens.
 * Transform pops the stack, so a pushed second effect is mapped and added to the group before the
 * primary.
 */
using System;
using System.Collections.Generic;

internal sealed class TextEffectTransform : EffectBase3
{
	private readonly ShadowEffect2 shadowEffect;

	public TextEffectTransform(ShadowEffect2 shadowEffect, RenderContext2 renderContext)
		: base(renderContext)
	{
		this.shadowEffect = shadowEffect;
	}

	public override GroupShape4 Transform(GroupShape4 shape)
	{
		Stack<ShadowEffect> stack = BuildShadowStack();
		GroupShape4 group = new GroupShape4(null);
		while (stack.Count > 0)
		{
			IPointMapper mapper = new xcs(stack.Pop(), epah());
			group.bwow((LayoutNode2)(object)mapper.Map(shape));
		}
		return group;
	}

	private Stack<ShadowEffect> BuildShadowStack()
	{
		ShadowEffect primary = new ShadowEffect();
		primary.ColorFormat(shadowEffect.FillFormat());
		primary.Angle(shadowEffect.Distance());
		primary.Blur(shadowEffect.Blur());
		Stack<ShadowEffect> stack = new Stack<ShadowEffect>();
		stack.Push(primary);
		// Presets not listed, such as 5, 11, 15 and 16, leave the primary effect as built.
		switch (shadowEffect.PresetIndex())
		{
		case (ShadowPreset)1:
			primary.Alignment((AlignmentCode)8);
			primary.ScaleX(1.25);
			primary.ScaleY(1.25);
			break;
		case (ShadowPreset)2:
		case (ShadowPreset)13:
			primary.Alignment((AlignmentCode)7);
			primary.HorizontalOffset(AngleValue.bozy(40.89));
			primary.ScaleY(0.5);
			break;
		case (ShadowPreset)3:
		case (ShadowPreset)14:
			primary.Alignment((AlignmentCode)7);
			primary.HorizontalOffset(AngleValue.bozy(-40.89));
			primary.ScaleY(0.5);
			break;
		case (ShadowPreset)4:
		{
			// Preset 4 adds a second effect in the lightened colour, using the same distance and
			// twice the blur; e.g. blur 3 gives 6.
			ShadowEffect secondary = new ShadowEffect();
			stack.Push(secondary);
			secondary.ColorFormat(CreateLightenedColor());
			secondary.Angle(shadowEffect.Distance());
			secondary.Blur(2.0 * shadowEffect.Blur());
			break;
		}
		case (ShadowPreset)6:
		case (ShadowPreset)17:
			primary.Alignment((AlignmentCode)7);
			primary.HorizontalOffset(AngleValue.bozy(40.89));
			primary.ScaleY(-0.5);
			break;
		case (ShadowPreset)7:
		case (ShadowPreset)18:
			primary.Alignment((AlignmentCode)7);
			primary.HorizontalOffset(AngleValue.bozy(-40.89));
			primary.ScaleY(-0.5);
			break;
		case (ShadowPreset)8:
		case (ShadowPreset)9:
		{
			// Presets 8 and 9 add a lightened effect whose angle is the distance's bpac value plus
			// 180, with the blur unchanged.
			ShadowEffect mirrored = new ShadowEffect();
			stack.Push(mirrored);
			mirrored.ColorFormat(CreateLightenedColor());
			mirrored.Angle(AngleValue.bozy(shadowEffect.Distance().bpac() + 180.0));
			mirrored.Blur(shadowEffect.Blur());
			break;
		}
		case (ShadowPreset)10:
			primary.Alignment((AlignmentCode)7);
			primary.ScaleY(0.5);
			break;
		case (ShadowPreset)12:
			primary.Alignment((AlignmentCode)7);
			primary.ScaleY(-1.0);
			break;
		case (ShadowPreset)19:
			primary.Alignment((AlignmentCode)0);
			primary.ScaleX(0.75);
			primary.ScaleY(0.75);
			break;
		case (ShadowPreset)0:
			break;
		}
		return stack;
	}

	private ColorSource CreateLightenedColor()
	{
		ColorValue color = shadowEffect.FillFormat().cajk(epah().GetNodeTree(), (IPathHolder)null);
		// Each channel is raised by 102, capped at 255 and scaled to 0..1; e.g. red 200 becomes
		// 255 and then 1.0, and red 100 becomes 202 and then about 0.792.
		int red = Math.Min(255, color.azgz() + 102);
		int green = Math.Min(255, color.azha() + 102);
		int blue = Math.Min(255, color.azhb() + 102);
		FillFormat fill = new FillFormat();
		fill.efij((double)red / 255.0);
		fill.efik((double)green / 255.0);
		fill.efil((double)blue / 255.0);
		// The source fill's cajn items are copied over, so the lightened fill keeps them.
		foreach (IPathHolder item in shadowEffect.FillFormat().cajn())
		{
			fill.cajn().Add(item);
		}
		return fill;
	}
}
