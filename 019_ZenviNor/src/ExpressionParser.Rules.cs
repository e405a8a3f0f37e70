/*
 * Parses one statement or one expression by reading a leading token and choosing the matching
 * alternative. The alternative is chosen through parallel tables: the token's index in
 * StatementTokens or ExpressionTokens selects both an ItemProvider3 and a BitSet2 follow set at
 * the same position. The parsed item is wrapped by StoreAlternative, then evaluated by Builder and
 * bounded by the start and stop tokens. A ReferenceResolutionException is reported and recovered
 * from, and the node is still returned with a resolved context.
 */
using System;

internal sealed partial class ExpressionParser : NodeAdapter
{
    /// <summary>
    /// Holds 17 distinct values; position i must line up with providers[i] and followSets[i] in
    /// ParseStatement2. Reordering or inserting here means changing both of those arrays the same
    /// way.
    /// </summary>
    private static readonly int[] StatementTokens =
    {
        20, 79, 22, 43, 62, 91, 86, 35, 103, 38, 88, 8, 28, 49, 21, 106, 57
    };

    /// <summary>
    /// Holds 18 distinct values, in parallel with the providers and followSets arrays in
    /// ParseExpression2. Tokens 105, 122 and 123 are handled outside this table.
    /// </summary>
    private static readonly int[] ExpressionTokens =
    {
        79, 87, 31, 113, 112, 49, 22, 43, 62, 91, 86, 35, 103, 38, 69, 88, 28, 96
    };

    private ClassNode ParseStatement2()
    {
        object context = null;
        ClassNode node = new ClassNode();
        // The start token is captured before anything is consumed, so the node's span begins at
        // the first token of the statement.
        node.SetPayload(Input.PeekToken(1));

        ItemProvider3[] providers =
        {
            new ItemProvider3(Builder, ResourceStrings2.GetString(-923471055)),
            new ItemProvider3(Builder, ResourceStrings2.GetString(-923471096)),
            new ItemProvider3(Builder, ResourceStrings2.GetString(-923471684)),
            new ItemProvider3(Builder, ResourceStrings2.GetString(-923470707)),
            new ItemProvider3(Builder, ResourceStrings2.GetString(-923470695)),
            new ItemProvider3(Builder, ResourceStrings2.GetString(-923470744)),
            new ItemProvider3(Builder, ResourceStrings2.GetString(-923470803)),
            new ItemProvider3(Builder, ResourceStrings2.GetString(-923470791)),
            new ItemProvider3(Builder, ResourceStrings2.GetString(-923471606)),
            new ItemProvider3(Builder, ResourceStrings2.GetString(-923470929)),
            new ItemProvider3(Builder, ResourceStrings2.GetString(-923470826)),
            new ItemProvider3(Builder, ResourceStrings2.GetString(-923470363)),
            new ItemProvider3(Builder, ResourceStrings2.GetString(-923470352)),
            new ItemProvider3(Builder, ResourceStrings2.GetString(-923470670)),
            new ItemProvider3(Builder, ResourceStrings2.GetString(-923471556)),
            new ItemProvider3(Builder, ResourceStrings2.GetString(-923470592)),
            new ItemProvider3(Builder, ResourceStrings2.GetString(-923470568))
        };
        ItemProvider3 trailingItems = new ItemProvider3(Builder, ResourceStrings2.GetString(-923468210));

        try
        {
            // Built inside the try so it is paired with providers by index: for example token 22
            // sits at index 2 of StatementTokens, so providers[2] and ReadRule03 are used.
            BitSet2[] followSets =
            {
                ReadRule01, ReadRule02, ReadRule03, ReadRule04, czys, ReadRule06,
                ReadRule07, ReadRule08, ReadRule09, ReadRule10, ReadRule11, ReadRule12,
                czza, ReadRule14, ReadRule15, ReadRule16, czze
            };

            int token = Input.Advance(1);
            int index = Array.IndexOf(StatementTokens, token);
            // Array.IndexOf returns -1 for any token not in the table, which aborts the rule with
            // a NamedSpan carrying 144.
            if (index < 0)
                throw new NamedSpan(string.Empty, 144, 0, (ICounterState)Input);

            ItemProvider3 provider = providers[index];
            provider.Add((IIdentityProperties)ParseWithRecovery(Input, token, followSets[index]));
            // The context passed in is still null here, since StoreAlternative runs once per
            // successful parse.
            context = StoreAlternative(node, context, () => provider.Serialize());

            // Repeats while Input.Advance(1) returns 98, parsing one more item per pass against
            // ReadRule18 into trailingItems.
            while (Input.Advance(1) == 98)
            {
                trailingItems.Add((IIdentityProperties)ParseWithRecovery(Input, 98, ReadRule18));
            }

            // PeekToken(-1) gives the last token consumed, which becomes the node's stop token.
            node.SetStop(Input.PeekToken(-1));
            node.SetContext(Builder.Evaluate(context));
            Builder.SetBoundaries(node.GetContext(), (IIdentityProperties)node.GetPayload(), (IIdentityProperties)node.GetMetadata());
        }
        catch (ReferenceResolutionException ex)
        {
            ReportError(ex);
            RecoverFromError(Input, ex);
            // On failure the node's context comes from Builder.Resolve over the span from the
            // start token to the last consumed token, so callers always receive a node rather than
            // an exception of this type.
            node.SetContext(Builder.Resolve(Input, (IIdentityProperties)node.GetPayload(), Input.PeekToken(-1), ex));
        }
        return node;
    }

    private ExpressionSlot ParseExpression2()
    {
        object context = null;
        ExpressionSlot node = new ExpressionSlot();
        node.SetPayload(Input.PeekToken(1));

        ItemProvider3[] providers =
        {
            new ItemProvider3(Builder, ResourceStrings2.GetString(-923471096)),
            new ItemProvider3(Builder, ResourceStrings2.GetString(-923470619)),
            new ItemProvider3(Builder, ResourceStrings2.GetString(-923470594)),
            new ItemProvider3(Builder, ResourceStrings2.GetString(-923471853)),
            new ItemProvider3(Builder, ResourceStrings2.GetString(-923470681)),
            new ItemProvider3(Builder, ResourceStrings2.GetString(-923470670)),
            new ItemProvider3(Builder, ResourceStrings2.GetString(-923471684)),
            new ItemProvider3(Builder, ResourceStrings2.GetString(-923470707)),
            new ItemProvider3(Builder, ResourceStrings2.GetString(-923470695)),
            new ItemProvider3(Builder, ResourceStrings2.GetString(-923470744)),
            new ItemProvider3(Builder, ResourceStrings2.GetString(-923470803)),
            new ItemProvider3(Builder, ResourceStrings2.GetString(-923470791)),
            new ItemProvider3(Builder, ResourceStrings2.GetString(-923471606)),
            new ItemProvider3(Builder, ResourceStrings2.GetString(-923470929)),
            new ItemProvider3(Builder, ResourceStrings2.GetString(-923470542)),
            new ItemProvider3(Builder, ResourceStrings2.GetString(-923470826)),
            new ItemProvider3(Builder, ResourceStrings2.GetString(-923470352)),
            new ItemProvider3(Builder, ResourceStrings2.GetString(-923471592))
        };
        ItemProvider3 optionItems = new ItemProvider3(Builder, ResourceStrings2.GetString(-923470082));
        ItemProvider3 suffixItems = new ItemProvider3(Builder, ResourceStrings2.GetString(-923470130));
        FilterPipeline valuePipeline = new FilterPipeline(Builder, ResourceStrings2.GetString(-923470412));

        try
        {
            // Position-matched with ExpressionTokens: token 22 is at index 6 there, so
            // providers[6] and ReadRule26 are used for it.
            BitSet2[] followSets =
            {
                ReadRule19, ReadRule20, ReadRule21, ReadRule23, ReadRule24, ReadRule25,
                ReadRule26, czzo, ReadRule28, ReadRule29, ReadRule30, ReadRule31,
                ReadRule32, ReadRule33, ReadRule34, ReadRule35, ReadRule36, czzy
            };

            int token = Input.Advance(1);
            int index = Array.IndexOf(ExpressionTokens, token);
            // Table tokens are tried first; only if the index is negative are the special tokens
            // 105, 122 and 123 checked.
            if (index >= 0)
            {
                ItemProvider3 provider = providers[index];
                provider.Add((IIdentityProperties)ParseWithRecovery(Input, token, followSets[index]));
                context = StoreAlternative(node, context, () => provider.Serialize());
            }
            else if (token == 105)
            {
                // ParseValue runs with ReadRule22 pushed; the FollowDepth decrement below is
                // paired with this PushSet, so the two must stay together.
                PushSet(ReadRule22);
                AtomNode2 value = ParseValue();
                state.FollowDepth--;
                // Unlike the other branches, this one feeds the value's context into a
                // FilterPipeline and stores its GetNext result.
                valuePipeline.Add(value.GetContext());
                context = StoreAlternative(node, context, () => valuePipeline.GetNext());
            }
            else if (token == 122)
            {
                // Tokens 122 and 123 store their parsed item like the table alternatives.
                optionItems.Add((IIdentityProperties)ParseWithRecovery(Input, 122, ReadRule38));
                context = StoreAlternative(node, context, () => optionItems.Serialize());
            }
            else if (token == 123)
            {
                suffixItems.Add((IIdentityProperties)ParseWithRecovery(Input, 123, ReadRule39));
                context = StoreAlternative(node, context, () => suffixItems.Serialize());
            }
            else
            {
                // Any token outside the table and the three special tokens ends the rule with a
                // NamedSpan carrying 146.
                throw new NamedSpan(string.Empty, 146, 0, (ICounterState)Input);
            }

            node.SetStop(Input.PeekToken(-1));
            node.SetContext(Builder.Evaluate(context));
            Builder.SetBoundaries(node.GetContext(), (IIdentityProperties)node.GetPayload(), (IIdentityProperties)node.GetMetadata());
        }
        catch (ReferenceResolutionException ex)
        {
            ReportError(ex);
            RecoverFromError(Input, ex);
            node.SetContext(Builder.Resolve(Input, (IIdentityProperties)node.GetPayload(), Input.PeekToken(-1), ex));
        }
        return node;
    }

    /// <summary>
    /// Wraps an alternative's result in a fresh Builder object and makes that the node's context.
    /// The value delegate is invoked only here, after the caller has added its item, so Serialize
    /// or GetNext sees the parsed item. The returned object is what the caller later passes to
    /// Builder.Evaluate.
    /// </summary>
    private object StoreAlternative(SlotPair node, object context, Func<object> value)
    {
        node.SetContext(context);
        new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), node.GetContext());
        // Builder.Acquire supplies the holder object whose field is set to the delegate's result.
        object created = Builder.Acquire();
        Builder.SetField(created, value());
        node.SetContext(created);
        node.SetContext(created);
        return created;
    }

    /// <summary>
    /// Creates the helper rule objects, each bound to this parser instance; they must exist before
    /// any rule that uses Lexer, PrimaryTerm or the other fields runs.
    /// </summary>
    private void InitializeRules()
    {
        Lexer = new CacheKey(this);
        daag = new CadTypeDefinition04(this);
        daac = new CadTypeDefinition05(this);
        PrimaryTerm = new CadTypeDefinition03(this);
        daad = new CadTypeDefinition01(this);
    }

    private sealed partial class ExpressionSlot : SlotPair
    {
        /// <summary>
        /// Keeps the last value given to SetContext; in ParseExpression2 it is set by
        /// StoreAlternative and then replaced by the evaluated or resolved result.
        /// </summary>
        private object context;

        public override void SetContext(object value)
        {
            context = value;
        }
    }

    private sealed partial class ParameterListNode : SlotPair
    {
        /// <summary>
        /// Stores only the most recent SetContext value, with no other processing.
        /// </summary>
        private object context;

        public override void SetContext(object value)
        {
            context = value;
        }
    }

    private sealed partial class ListNode : SlotPair
    {
        /// <summary>
        /// Overwritten on every SetContext call; earlier values are not kept.
        /// </summary>
        private object context;

        public override void SetContext(object value)
        {
            context = value;
        }
    }

    private sealed partial class ConditionSlot : SlotPair
    {
        /// <summary>
        /// Same single-field storage as the other slot types here.
        /// </summary>
        private object context;

        public override void SetContext(object value)
        {
            context = value;
        }
    }

    private sealed partial class LabelSlot : SlotPair
    {
        /// <summary>
        /// SetContext replaces this field each time it is called.
        /// </summary>
        private object context;

        public override void SetContext(object value)
        {
            context = value;
        }
    }

    private sealed partial class ErrorSlot : SlotPair
    {
        private object context;
    }
}
