internal static partial class BackgroundPositionRecognizer
{
	internal partial struct PositionOneComponent
	{
		/// <summary>
		/// Zero marks an offset component; 1 to 5 are the Top, Right, Bottom, Left and Center
		/// keywords given to the static fields below.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly byte kind;
		/// <summary>
		/// Meaningful only when kind is 0; keyword instances carry Length.UnitlessZero here.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly GalnoRas.Editor.HtmlCss.Css.DataTypes.Length offset;
		/// <summary>
		/// Keyword constructor; it fills offset with UnitlessZero so every keyword instance still
		/// has a defined offset.
		/// </summary>
		private PositionOneComponent(byte kind)
		{
		    this.kind = kind;
		    offset = GalnoRas.Editor.HtmlCss.Css.DataTypes.Length.UnitlessZero;
		}
		/// <summary>
		/// Offset constructor; kind is fixed at 0, the value that marks an offset.
		/// </summary>
		private PositionOneComponent(GalnoRas.Editor.HtmlCss.Css.DataTypes.Length offset)
		{
		    kind = 0;
		    this.offset = offset;
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public static readonly BackgroundPositionRecognizer.PositionOneComponent Top = new BackgroundPositionRecognizer.PositionOneComponent((byte)1);
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public static readonly BackgroundPositionRecognizer.PositionOneComponent Right = new BackgroundPositionRecognizer.PositionOneComponent((byte)2);
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public static readonly BackgroundPositionRecognizer.PositionOneComponent Bottom = new BackgroundPositionRecognizer.PositionOneComponent((byte)3);
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public static readonly BackgroundPositionRecognizer.PositionOneComponent Left = new BackgroundPositionRecognizer.PositionOneComponent((byte)4);
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public static readonly BackgroundPositionRecognizer.PositionOneComponent Center = new BackgroundPositionRecognizer.PositionOneComponent((byte)5);
		/// <summary>
		/// Gives the CSS text of the component: the keyword predicates are tested first, then the
		/// offset test, which serializes the Length with SerializeDefault; if none matches,
		/// InvalidOperationException reports the raw kind byte.
		/// </summary>
		public override string ToString()
		{
		    if (IsTop())
		    {
		        return "top";
		    }
		    if (IsRight())
		    {
		        return "right";
		    }
		    if (IsBottom())
		    {
		        return "bottom";
		    }
		    if (IsLeft())
		    {
		        return "left";
		    }
		    if (IsCenter())
		    {
		        return "center";
		    }
		    if (this.IsOffset())
		    {
		        return offset.SerializeDefault();
		    }
		    throw new System.InvalidOperationException(string.Format("Invalid state '{0}' of 'PositionOneComponent' instance", (object)kind));
		}
	}
	private sealed partial class PositionAccumulator
	{
		/// <summary>
		/// Holds one Position's components in arrival order; ConsumeOnePosition stops adding once
		/// ComponentCount reaches four, so the four slots cover every component it adds.
		/// </summary>
		private int componentCount;
		private BackgroundPositionRecognizer.PositionOneComponent first;
		private BackgroundPositionRecognizer.PositionOneComponent second;
		private BackgroundPositionRecognizer.PositionOneComponent third;
		private BackgroundPositionRecognizer.PositionOneComponent fourth;
	}

	/// <summary>
	/// Parses a whole background-position value, either a single global keyword or a
	/// comma-separated list of Positions. Each failure is reported through errors; null is returned
	/// when the value as a whole is unusable, while a single bad Position is dropped and parsing
	/// moves on to the next one. A semicolon ending the value is rewound in the branches below
	/// rather than kept consumed.
	/// </summary>
	internal static BackgroundPosition3 ParseBackgroundPosition(CssValueParser3 parser, ErrorReporter3 errors)
	{
	    // Whitespace is skipped first so that first is the first real token of the value.
	    parser.CountWhitespace();
	    ComponentValue2 separator;
	    ComponentValue2 first = parser.Next();
	    if (first == null)
	    {
	        // Nothing is left to read, so the error location is taken from the previously read
	        // token.
	        errors.Report(new ErrorDetails(parser.Previous().Source(), "Value of 'background-position' CSS declaration is completely truncated"));
	        return null;
	    }
	    if (first.GetContentType() != ComponentValue2.ContentType2.PreservedToken)
	    {
	        errors.Report(new ErrorDetails(first.Source(), string.Format("Value of 'background-position' CSS declaration starts with unexpected entity '{0}' of type '{1}', while only preserved tokens are allowed", (object)first.ToString(), (object)first.GetContentType())));
	        return null;
	    }
	    if (first.GetToken().ValueKind() == CssTokenKind.SemicolonToken)
	    {
	        errors.Report(new ErrorDetails(first.Source(), "Value of 'background-position' CSS declaration is empty and is finished with semicolon"));
	        // The semicolon is put back so the caller still sees where the declaration ends.
	        parser.Rewind(1);
	        return null;
	    }
	    string keyword;
	    ComponentValue2 next;
	    if (first.GetToken().ValueKind() == CssTokenKind.IdentToken)
	    {
	        keyword = ((IdentifierToken)first.GetToken()).GetLabel();
	        // Global keywords are matched case-insensitively, so INHERIT is accepted too, and they
	        // must stand alone in the value.
	        if (keyword.Equals("inherit", System.StringComparison.OrdinalIgnoreCase) || (keyword.Equals("initial", System.StringComparison.OrdinalIgnoreCase) || keyword.Equals("unset", System.StringComparison.OrdinalIgnoreCase)))
	        {
	            parser.CountWhitespace();
	            next = parser.Next();
	            if (next == null)
	            {
	                errors.Report(new ErrorDetails(parser.Previous().Source(), string.Format("'background-position' contains global value '{0}' and is truncated right after it without ending semicolon", (object)keyword)));
	                // The missing semicolon is reported, but the keyword still yields a value.
	                return BackgroundPosition3.Parse(keyword);
	            }
	            if (next.GetContentType() == ComponentValue2.ContentType2.PreservedToken && next.GetToken().ValueKind() == CssTokenKind.SemicolonToken)
	            {
	                parser.Rewind(1);
	                return BackgroundPosition3.Parse(keyword);
	            }
	            errors.Report(new ErrorDetails(next.Source(), string.Format("'background-position' contains global value '{0}', but it is followed by unexpected entity '{1}' of type '{2}', where only semicolon or EOF is expecting", (object)keyword, (object)next.ToString(), (object)next.GetContentType().ToString())));
	            return null;
	        }
	        // Any other identifier may be a Position keyword, so it is put back for
	        // ConsumeOnePosition.
	        parser.Rewind(1);
	    }
	    else if (first.GetToken().ValueKind() == CssTokenKind.CommaToken)
	    {
	        errors.Report(new ErrorDetails(first.Source(), string.Format("'background-position' CSS declaration starts with comma", System.Array.Empty<object>())));
	        // The leading comma is reported but stays consumed, so parsing continues from the
	        // token after it.
	        parser.CountWhitespace();
	    }
	    else
	    {
	        // Numbers, dimensions and other tokens are put back for ConsumeOnePosition to judge.
	        parser.Rewind(1);
	    }
	    System.Collections.Generic.List<BackgroundPosition> positions = new System.Collections.Generic.List<BackgroundPosition>();
	    while (!parser.IsAtEnd())
	    {
	        CssTokenKind found;
	        string message;
	        // A null Position has already been reported by ConsumeOnePosition; it is skipped, and
	        // the loop still looks for the next separator.
	        System.Nullable<BackgroundPosition> position = ConsumeOnePosition(parser, errors);
	        if (position.HasValue)
	        {
	            positions.Add(position.Value);
	        }
	        parser.CountWhitespace();
	        separator = parser.Next();
	        // No separator is left, so the list ends here without a semicolon.
	        if (separator == null || separator.GetContentType() == ComponentValue2.ContentType2.PreservedToken && separator.GetToken().ValueKind() == CssTokenKind.EofToken)
	        {
	            break;
	        }
	        if (separator.GetContentType() == ComponentValue2.ContentType2.PreservedToken && separator.GetToken().ValueKind() == CssTokenKind.SemicolonToken)
	        {
	            parser.Rewind(1);
	            break;
	        }
	        if (separator.GetContentType() != ComponentValue2.ContentType2.PreservedToken || separator.GetToken().ValueKind() != CssTokenKind.CommaToken)
	        {
	            // Example "left foo bar, top": left is accepted, foo is rejected and consumed by
	            // ConsumeOnePosition, so bar is read here as the separator; on the comma result
	            // the error is reported and the loop carries on with top.
	            found = parser.ConsumeTokenOfType(true, new CssTokenKind[] { CssTokenKind.CommaToken, CssTokenKind.SemicolonToken });
	            if (found == CssTokenKind.EofToken)
	            {
	                message = string.Format("Invalid entity '{0}' of type '{1}' has occured after {2} Positions were already successfully parsed. Declaration value is truncated (without ending semicolon).", (object)separator.ToString(), (object)separator.GetContentType().ToString(), (object)positions.Count);
	                errors.Report(new ErrorDetails(separator.Source(), message));
	                break;
	            }
	            // The skipped Position is reported, and the loop starts again after the comma.
	            if (found == CssTokenKind.CommaToken)
	            {
	                message = string.Format("Invalid entity '{0}' of type '{1}' has occured after {2} Positions were already successfully parsed. This one Position is omitted untel next found comma token.", (object)separator.ToString(), (object)separator.GetContentType().ToString(), (object)positions.Count);
	                errors.Report(new ErrorDetails(separator.Source(), message));
	            }
	            else
	            {
	                if (found == CssTokenKind.SemicolonToken)
	                {
	                    message = string.Format("Invalid entity '{0}' of type '{1}' has occured after {2} Positions were already successfully parsed. Following semicolon was found", (object)separator.ToString(), (object)separator.GetContentType().ToString(), (object)positions.Count);
	                    errors.Report(new ErrorDetails(separator.Source(), message));
	                    // Put back so the semicolon still ends the declaration for the caller.
	                    parser.Rewind(1);
	                    break;
	                }
	                // ConsumeTokenOfType was asked only for a comma or semicolon, so any result
	                // other than those and EOF is treated as an internal error.
	                throw new System.InvalidOperationException(string.Format("Internal error - Unexpected token type '{0}' has occured", (object)found.ToString()));
	            }
	        }
	    }
	    // Reached when every Position failed; for "foo" alone the only Position is rejected, the
	    // loop ends, and null is returned.
	    if (positions.Count == 0)
	    {
	        errors.Report(new ErrorDetails(parser.Previous().Source(), "Value of 'background-position' CSS declaration contains no valid Position values"));
	        return null;
	    }
	    return BackgroundPosition3.FromPositions((System.Collections.Generic.IEnumerable<BackgroundPosition>)positions);
	}
	/// <summary>
	/// Reads one Position of one to four components, stopping before a comma or semicolon, which is
	/// rewound for the caller, or at the end of input. It returns null after reporting when the
	/// start is missing or invalid, a component is rejected, the accumulator cannot build a
	/// Position, or something other than a separator follows four components. The accumulator alone
	/// decides whether the collected components form a valid Position.
	/// </summary>
	internal static System.Nullable<BackgroundPosition> ConsumeOnePosition(CssValueParser3 parser, ErrorReporter3 errors)
	{
	    parser.CountWhitespace();
	    ComponentValue2 start = parser.Next();
	    if (start == null)
	    {
	        // No token is left to point at, so the previous one gives the location.
	        errors.Report(new ErrorDetails(parser.Previous().Source(), "Input source is EOF and there is no Position components at all"));
	        return default(System.Nullable<BackgroundPosition>);
	    }
	    if (start.GetContentType() != ComponentValue2.ContentType2.PreservedToken)
	    {
	        errors.Report(new ErrorDetails(start.Source(), string.Format("Input source contains entity '{0}' of type '{1}', while only preserved token is expected", (object)start.ToString(), (object)start.GetContentType().ToString())));
	        // The rejected entity is not rewound, so the caller's next read starts after it.
	        return default(System.Nullable<BackgroundPosition>);
	    }
	    ComponentValue2 current;
	    BackgroundPositionRecognizer.PositionAccumulator accumulator;
	    ComponentValue2 after;
	    ITokenProvider startToken = start.GetToken();
	    if (startToken.ValueKind() == CssTokenKind.EofToken)
	    {
	        // An EOF token is likewise left consumed.
	        errors.Report(new ErrorDetails(startToken.Source(), "Input source is EOF before any Position component has occured"));
	        return default(System.Nullable<BackgroundPosition>);
	    }
	    // Rewind so a comma or semicolon is left for the caller, and otherwise the loop reads the
	    // start token as the first component.
	    parser.Rewind(1);
	    if (startToken.ValueKind() == CssTokenKind.CommaToken)
	    {
	        // The comma or semicolon was rewound above, so the caller's separator handling reads
	        // it again.
	        errors.Report(new ErrorDetails(startToken.Source(), "Comma token has occured before any Position component"));
	        return default(System.Nullable<BackgroundPosition>);
	    }
	    if (startToken.ValueKind() == CssTokenKind.SemicolonToken)
	    {
	        errors.Report(new ErrorDetails(startToken.Source(), "Semicolon token has occured before any Position component"));
	        return default(System.Nullable<BackgroundPosition>);
	    }
	    // A fresh accumulator for each Position keeps the components of separate Positions apart.
	    accumulator = new BackgroundPositionRecognizer.PositionAccumulator();
	    BackgroundPosition position;
	    string message;
	    // At most four components are read; the count check stops the loop before a fifth.
	    while (!parser.IsAtEnd() && accumulator.ComponentCount() < 4)
	    {
	        current = parser.Next();
	        // Input ended inside the Position, so whatever was collected is handed to the
	        // accumulator to judge.
	        if (current == null || current.GetContentType() == ComponentValue2.ContentType2.PreservedToken && current.GetToken().ValueKind() == CssTokenKind.EofToken)
	        {
	            if (!accumulator.TryGetPosition(out position, out message))
	            {
	                // The error span runs from the first component's start to the end of the last
	                // token read, covering the whole attempted Position.
	                errors.Report(new ErrorDetails(SubString.CreateBetween(start.Source().BaseString(), start.Source().StartIndexOf(), parser.Previous().Source().EndIndex()), message));
	                return default(System.Nullable<BackgroundPosition>);
	            }
	            return new System.Nullable<BackgroundPosition>(position);
	        }
	        if (current.GetContentType() != ComponentValue2.ContentType2.PreservedToken)
	        {
	            errors.Report(new ErrorDetails(current.Source(), string.Format("Invalid entity '{0}' of type '{1}' (while only preserved tokens are allowed) has occured as component of Position after '{2}' valid and consumed components", (object)current.ToString(), (object)current.GetContentType().ToString(), (object)accumulator.ComponentCount())));
	            return default(System.Nullable<BackgroundPosition>);
	        }
	        if (current.GetToken().ValueKind() == CssTokenKind.CommaToken || current.GetToken().ValueKind() == CssTokenKind.SemicolonToken)
	        {
	            // The separator is rewound first, so it is left for the caller whether or not the
	            // Position turns out valid.
	            parser.Rewind(1);
	            if (!accumulator.TryGetPosition(out position, out message))
	            {
	                // The span stops one character before the separator.
	                errors.Report(new ErrorDetails(SubString.CreateBetween(start.Source().BaseString(), start.Source().StartIndexOf(), current.Source().StartIndexOf() - 1), message));
	                return default(System.Nullable<BackgroundPosition>);
	            }
	            return new System.Nullable<BackgroundPosition>(position);
	        }
	        // One rejected component abandons the whole Position; its token is already consumed
	        // and its error already reported.
	        System.Nullable<BackgroundPositionRecognizer.PositionOneComponent> component = ParsePositionComponent(current.GetToken(), errors);
	        if (!component.HasValue)
	        {
	            return default(System.Nullable<BackgroundPosition>);
	        }
	        accumulator.AddComponent(component.Value);
	        // Whitespace between components is skipped so that IsAtEnd and the next read see the
	        // following real token.
	        parser.CountWhitespace();
	    }
	    // The loop ended because input ran out, not on a separator.
	    if (parser.IsAtEnd())
	    {
	        if (!accumulator.TryGetPosition(out position, out message))
	        {
	            errors.Report(new ErrorDetails(SubString.CreateBetween(start.Source().BaseString(), start.Source().StartIndexOf(), parser.Previous().Source().StartIndexOf() - 1), message));
	            return default(System.Nullable<BackgroundPosition>);
	        }
	        return new System.Nullable<BackgroundPosition>(position);
	    }
	    // Four components were read, so only a comma, a semicolon or the end of input may follow.
	    if (accumulator.ComponentCount() == 4)
	    {
	        parser.CountWhitespace();
	        after = parser.Next();
	        if (after == null)
	        {
	            if (!accumulator.TryGetPosition(out position, out message))
	            {
	                errors.Report(new ErrorDetails(SubString.CreateBetween(start.Source().BaseString(), start.Source().StartIndexOf(), parser.Previous().Source().StartIndexOf() - 1), message));
	                return default(System.Nullable<BackgroundPosition>);
	            }
	            return new System.Nullable<BackgroundPosition>(position);
	        }
	        if (after.GetContentType() == ComponentValue2.ContentType2.PreservedToken)
	        {
	            if (after.GetToken().ValueKind() == CssTokenKind.CommaToken || after.GetToken().ValueKind() == CssTokenKind.SemicolonToken)
	            {
	                // As in the loop, the separator is put back before the accumulator is asked.
	                parser.Rewind(1);
	                if (!accumulator.TryGetPosition(out position, out message))
	                {
	                    errors.Report(new ErrorDetails(SubString.CreateBetween(start.Source().BaseString(), start.Source().StartIndexOf(), after.Source().StartIndexOf() - 1), message));
	                    return default(System.Nullable<BackgroundPosition>);
	                }
	                return new System.Nullable<BackgroundPosition>(position);
	            }
	        }
	        // Any other entity, preserved or not, is reported and stays consumed; "left 10px top
	        // 5px center" fails here on center.
	        errors.Report(new ErrorDetails(after.Source(), string.Format("There were already 4 Position components consumed, and comma, semicolon or EOF are expecting, while actually it is entity '{0}' ('{1}')", (object)after.GetContentType().ToString(), (object)after.ToString())));
	        return default(System.Nullable<BackgroundPosition>);
	    }
	    // The loop leaves only at the end of input or once ComponentCount is no longer below 4;
	    // the branches above handle the end and a count of exactly 4, so any other count ends in
	    // this exception.
	    throw new System.InvalidOperationException("Unexpected code path in 'BackgroundPositionRecognizer.ConsumeAndReturnOnePosition' method");
	}
	/// <summary>
	/// Turns one token into a component: identifiers must be one of the five keywords, compared
	/// case-insensitively, and dimension, percentage and number tokens are parsed as a Length from
	/// their text. Every other token kind and every rejected value is reported and yields null.
	/// </summary>
	private static System.Nullable<BackgroundPositionRecognizer.PositionOneComponent> ParsePositionComponent(ITokenProvider token, ErrorReporter3 errors)
	{
	    string keyword;
	    if (token.ValueKind() == CssTokenKind.IdentToken)
	    {
	        keyword = ((IdentifierToken)token).GetLabel();
	        if ("top".Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
	        {
	            return new System.Nullable<BackgroundPositionRecognizer.PositionOneComponent>(BackgroundPositionRecognizer.PositionOneComponent.Top);
	        }
	        if ("right".Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
	        {
	            return new System.Nullable<BackgroundPositionRecognizer.PositionOneComponent>(BackgroundPositionRecognizer.PositionOneComponent.Right);
	        }
	        if ("bottom".Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
	        {
	            return new System.Nullable<BackgroundPositionRecognizer.PositionOneComponent>(BackgroundPositionRecognizer.PositionOneComponent.Bottom);
	        }
	        if ("left".Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
	        {
	            return new System.Nullable<BackgroundPositionRecognizer.PositionOneComponent>(BackgroundPositionRecognizer.PositionOneComponent.Left);
	        }
	        if ("center".Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
	        {
	            return new System.Nullable<BackgroundPositionRecognizer.PositionOneComponent>(BackgroundPositionRecognizer.PositionOneComponent.Center);
	        }
	        errors.Report(new ErrorDetails(token.Source(), string.Format("Only 'top', 'right', 'bottom', 'left', and 'center' keywords are allowed, but not '{0}'", (object)keyword)));
	        return default(System.Nullable<BackgroundPositionRecognizer.PositionOneComponent>);
	    }
	    if (token.ValueKind() == CssTokenKind.DimensionToken || token.ValueKind() == CssTokenKind.PercentageToken || token.ValueKind() == CssTokenKind.NumberToken)
	    {
	        NumericToken numeric = (NumericToken)token;
	        GalnoRas.Editor.HtmlCss.Css.DataTypes.Length length;
	        // The token's text is parsed again by Length.TryParse, so a token the tokenizer
	        // accepted can still fail here.
	        if (!GalnoRas.Editor.HtmlCss.Css.DataTypes.Length.TryParse(numeric.ToString(), out length))
	        {
	            errors.Report(new ErrorDetails(token.Source(), string.Format("Value of {0} token ('{1}') cannot be parsed as Length", (object)token.ValueKind(), (object)numeric.ToString())));
	            return default(System.Nullable<BackgroundPositionRecognizer.PositionOneComponent>);
	        }
	        // A bare number is accepted only when it is zero: "0" passes as an offset while "10"
	        // is rejected; "10px" and "50%" carry units and are not caught by this check.
	        if (length.IsUnitlessNonZero)
	        {
	            errors.Report(new ErrorDetails(token.Source(), string.Format("Unitless non-zero numbers ({0}) are not allowed as offsets in Position", (object)length.SerializeDefault())));
	            return default(System.Nullable<BackgroundPositionRecognizer.PositionOneComponent>);
	        }
	        return new System.Nullable<BackgroundPositionRecognizer.PositionOneComponent>(BackgroundPositionRecognizer.PositionOneComponent.FromOffset(length));
	    }
	    // Strings, hashes and any other token kinds cannot be a Position component.
	    errors.Report(new ErrorDetails(token.Source(), string.Format("Unexpected token of type '{0}' has occured", (object)token.ValueKind().ToString())));
	    return default(System.Nullable<BackgroundPositionRecognizer.PositionOneComponent>);
	}
}
