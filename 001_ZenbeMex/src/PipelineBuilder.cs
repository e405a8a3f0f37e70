/*
 * Gathers pipeline parts through setters and AddStep, then Build checks the required parts and
 * flattens them in fixed order into one collection for Pipeline.Create.
 */
using System;

internal sealed class PipelineBuilder
{
	internal HeaderBlock Header;
	internal SourceDocument Source;
	internal ContextWrapper3 Output;
	internal CertificateChain Options;
	internal HeaderBlock Format;
	internal ItemList5 Steps;
	internal ContextRef2 Prologue;
	internal OrderedMap2 Epilogue;
	internal Marker StartMarker;
	internal Marker EndMarker;

	public PipelineBuilder()
	{
		// Header gets its default here, so Build does not check it.
		Header = HeaderBlock.Default;
		Steps = new ItemList5();
	}

	public void SetSource(SourceDocument source)
	{
		Source = source;
	}

	public void AddStep(string name, NodeBase2 value)
	{
		// Wraps the value under a key made from the name, so steps from either overload end up as
		// ElementItem entries.
		Steps.Add(new ElementItem(new ResourceKey2(name), (Asn1Collection)new ValueWrapper3(value)));
	}

	public void AddStep(ElementItem step)
	{
		Steps.Add(step);
	}

	public void SetFormat(HeaderBlock format)
	{
		Format = format;
	}

	public void SetOptions(CertificateChain options)
	{
		Options = options;
	}

	public void SetOutput(ContextWrapper3 output)
	{
		Output = output;
	}

	public void SetStartMarker(Marker marker)
	{
		StartMarker = marker;
	}

	public void SetEndMarker(Marker marker)
	{
		EndMarker = marker;
	}

	public void SetPrologue(ContextRef2 prologue)
	{
		Prologue = prologue;
	}

	public void SetEpilogue(OrderedMap2 epilogue)
	{
		Epilogue = epilogue;
	}

	public Pipeline Build()
	{
		// Prologue and Epilogue are not required and may still be null when passed on.
		if (Format == null || Options == null || Output == null || StartMarker == null || EndMarker == null || Source == null || Steps == null)
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2077955822));
		}
		// The final order is header, source, output, options and format, then the marker range,
		// then all steps nested as one collection, then prologue and epilogue.
		ItemList5 items = new ItemList5(new NodeBase2[] { Header, Source, Output, Options, Format });
		items.Add(new MarkerRange(StartMarker, EndMarker));
		items.Add(new ValueCollection2(Steps));
		items.AddRange((NodeBase2)Prologue, (NodeBase2)Epilogue);
		return Pipeline.Create(new ValueCollection2(items));
	}
}
