/*
 * Binds a GradientFill to a ClassDefinition block. Apply remembers the block and reads its
 * descriptors into the fill, BindSource adds descriptors built from the fill to a definition's
 * structures, and Initialize writes the fill back into the remembered block.
 */
using System.Collections.Generic;
using SelneNo;

[TagAttribute]
internal sealed class FillBinding : PixelRenderer
{
	private ClassDefinition source;

	private GradientFill fill;

	public FillBinding()
	{
		fill = new GradientFill();
		// Any change to the fill created here triggers Initialize, which needs Apply to have set
		// the source first.
		fill.AddChangedHandler(delegate
		{
			Initialize();
		});
	}

	public override void RenderPixels(int[] buffer, Rectangle bounds, int pitch, BlendModeKind blendMode, PsdLayer layer)
	{
	}

	public override FillDescriptor GetState()
	{
		return fill;
	}

	public override void SetState(FillDescriptor state)
	{
		// Only GradientFill instances are accepted; null or any other type throws.
		if (state == null || !(state is GradientFill))
		{
			throw new ResourceException2(StringDecoder.DecodeString(312982212));
		}
		fill = (GradientFill)state;
	}

	public override void Apply(KeyedStreamBlock block)
	{
		source = (ClassDefinition)block;
		PsdDescriptorConverter.ReadDescriptors(fill, block);
	}

	public override void BindSource(ClassDefinition definition)
	{
		List<KeyedStreamBlock> list = new List<KeyedStreamBlock>(definition.GetStructures());
		PsdDescriptorConverter.BuildDescriptors(fill, list);
		definition.SetStructures(list.ToArray());
	}

	public override void Initialize()
	{
		PsdDescriptorConverter.WriteDescriptors(fill, source);
	}

	public override int GetPriority()
	{
		return 1;
	}
}
