/*
 * Walks a text context line by line with a cursor that starts at -1. The first in-range read of
 * Current runs a one-time build pass over the lines, which may then apply shaping transforms. The
 * node-based constructors first convert their input with RunArabicJoiner.BuildRunSegments.
 * Normalize is static and independent of the cursor; it rewrites a formatter's value.
 */
using System.Collections.Generic;
using ZenbeMex;

internal sealed partial class LineSource
{
	internal LineSource(string[] lines)
	{
		_lines = new ITextContext(lines);
	}

	internal LineSource(ITextContext lines)
	{
		_lines = lines;
	}

	internal LineSource(string[] lines, FontMatch fontMatch) : this(lines)
	{
		_fontMatch = fontMatch;
	}

	internal LineSource(RunCollection nodes, RenderingState state) : this(RunArabicJoiner.BuildRunSegments(nodes, state))
	{
	}

	internal LineSource(NodeRange nodes, RenderingState state) : this(RunArabicJoiner.BuildRunSegments(nodes, state))
	{
	}

	internal bool MoveNext()
	{
		// Pre-increment means the first call moves the cursor from -1 to 0; once the index reaches
		// _lines.djzf() every further call returns false.
		return ++_currentIndex < _lines.djzf();
	}

	internal string Current()
	{
		// Reading Current before any MoveNext treats the cursor as positioned on index 0 rather
		// than failing.
		if (IsBeforeStart)
		{
			Reset();
		}

		if (IsPastEnd)
		{
			// Clamping to the end value keeps IsPastEnd true, and the caller gets null instead of
			// an exception.
			_currentIndex = _lines.djzf();
			return null;
		}

		// The _isBuilt flag makes the build pass run at most once per instance, and only when an
		// in-range line is actually read.
		if (!_isBuilt)
		{
			Build();
		}

		return _lines.djzi(_currentIndex);
	}

	internal static void Normalize(TextFormatter formatter)
	{
		if (formatter.eczx())
		{
			formatter.eczu(swq.ebuv(formatter.eczu()));
		}

		if (CharClassifier.IsAsciiDigit(formatter.eczu()[0]) && wip.etjq(formatter.eczy(), formatter.eczv(), formatter.eczw()))
		{
			formatter.eczu(wip.etjq(formatter.eczu(), formatter.eczy(), formatter.eczv(), formatter.eczw()));
			formatter.eczu(true);
		}
	}

	private bool IsBeforeStart
	{
		get
		{
			return _currentIndex == -1;
		}
	}

	private bool IsPastEnd
	{
		get
		{
			return _currentIndex >= _lines.djzf();
		}
	}

	private void Reset()
	{
		_currentIndex = 0;
	}

	private void Build()
	{
		new wou(_lines, _scriptFlags).bcoa();
		// The flags are checked only after the wou pass, which receives this same flags instance.
		if (_scriptFlags.ajpp())
		{
			ApplyShaping();
		}

		_isBuilt = true;
	}

	private void ApplyShaping()
	{
		bir flags = _scriptFlags;
		// Transforms run in list order, so the Arabic shaper, when selected, always runs before
		// eoz.
		List<ShapingTransform> processors = new List<ShapingTransform>();

		if (flags.ajpn())
		{
			processors.Add(new ArabicShaper(_lines, _fontMatch));
		}

		if (flags.ajpo())
		{
			processors.Add(new eoz(_lines));
		}

		RunTransforms(processors);
	}

	private static void RunTransforms(List<ShapingTransform> processors)
	{
		foreach (ShapingTransform processor in processors)
		{
			processor.ShapeText();
		}
	}

	private bool _isBuilt;
	private readonly ITextContext _lines;
	private readonly FontMatch _fontMatch;
	private int _currentIndex = -1;
	private readonly bir _scriptFlags = new bir();
}
