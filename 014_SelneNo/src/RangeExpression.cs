/// <summary>
/// An error result linking a ReaderException to a span between two glyph entries of an owner map.
/// The constructor replaces the end with the start when it is null, or when it sorts before the
/// start and has a left edge. GetRangeText turns the span into text through the owner's Join, and
/// ToString builds a message chosen by the runtime type of the source exception, most of them
/// embedding that range text.
/// </summary>
internal sealed class RangeExpression : ErrorResult
    {
        public ICounterState owner;
        public IGlyphEntry start;
        public IGlyphEntry end;
        public ReaderException source;

        public RangeExpression(IGlyphMap map, IGlyphEntry first, IGlyphEntry last, ReaderException error)
        {
            // Example: first with sort order 5 and last with sort order 3 and a left edge gives a
            // span of 5 to 5; if that last's left edge is NoValue, the backwards span is kept.
            // first is read only when last is not null.
            if (last == null || (last.GetSortOrder() < first.GetSortOrder() && last.GetLeftEdge() != Defaults3.NoValue))
            {
                last = first;
            }
            // Stored as ICounterState but cast to IGlyphMap or IAttributeStore when text is built,
            // so the map passed in must support the cast that is used.
            owner = map;
            start = first;
            end = last;
            source = error;
        }

        public override bool IsEmpty()
        {
            return false;
        }

        public override int GetWeight()
        {
            return 0;
        }

        public override string GetRangeText()
        {
            string result = null;
            if (start != null)
            {
                int num = start.GetSortOrder();
                int num2 = end.GetSortOrder();
                // When the end entry has no left edge, the owner's current Position replaces its
                // sort order as the end of the span.
                if (end.GetLeftEdge() == Defaults3.NoValue)
                {
                    num2 = owner.Position();
                }
                result = ((IGlyphMap)owner).Join(num, num2);
            }
            else
            {
                if (start is ITreeNode)
                {
                    result = ((IAttributeStore)owner).FormatPair(start, end);
                }
                else
                {
                    // Returned when there is no start entry.
                    result = StringDecoder.DecodeString(312691912);
                }
            }
            return result;
        }
        public override string ToString()
        {
            // Source types are tested in this order; a TaggedValue2 source yields a message with
            // only its index and no range text.
            TaggedValue2 tagged = source as TaggedValue2;
            if (tagged != null)
            {
                int index = tagged.GetIndex();
                return StringDecoder.DecodeString(312691928) + index + StringDecoder.DecodeString(312691303);
            }
            ParameterValue parameter = source as ParameterValue;
            if (parameter != null)
            {
                return StringDecoder.DecodeString(312691938) + parameter.GetReference() + StringDecoder.DecodeString(312691854) + GetRangeText() + StringDecoder.DecodeString(312691303);
            }
            if (source is NumberedRecord)
            {
                return StringDecoder.DecodeString(312691870) + source.GetInfo() + StringDecoder.DecodeString(312691854) + GetRangeText() + StringDecoder.DecodeString(312691303);
            }
            if (source is NamedRange)
            {
                return StringDecoder.DecodeString(312691876) + source.GetInfo() + StringDecoder.DecodeString(312691854) + GetRangeText() + StringDecoder.DecodeString(312691303);
            }
            return StringDecoder.DecodeString(312691888) + GetRangeText() + StringDecoder.DecodeString(312691303);
        }
    }
