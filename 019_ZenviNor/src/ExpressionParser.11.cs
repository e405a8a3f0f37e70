/*
 * Nested helper types for ExpressionParser. Most are SlotPair subclasses that hold one untyped
 * object behind GetContext and SetContext. They differ only in name, except that ErrorSlot keeps
 * its value in the dacs field rather than in a private context field of its own. The rest are
 * DecisionTable subclasses. Each constructor binds the given MemoParserBase as recognizer and
 * loads one decision number, 132, 21, 135, 64 or 125, with its seven matching static tables from
 * ExpressionParser. Neither kind validates or converts what it is given, and construction or one
 * SetContext call is all the setup each needs.
 */
#pragma warning disable

internal sealed partial class ExpressionParser : NodeAdapter
{
    private sealed partial class ErrorSlot :  SlotPair
    {
        /// <summary>
        /// Reads the dacs field, so the slot's context and dacs are the same storage; a write
        /// through either is seen by both.
        /// </summary>
        public override object GetContext()
        {
            return this.dacs;
        }
        
        /// <summary>
        /// Accepts null, which simply empties the slot.
        /// </summary>
        public override void SetContext( object value)
        {
            this.dacs =  value;
        }
    }
    
    /// <summary>
    /// Each instance keeps its own context field, so two slot objects never share a value unless
    /// the same object is set on both.
    /// </summary>
    private sealed class SortTermResult :  SlotPair
    {
        /// <summary>
        /// Null until SetContext runs, so an unset slot reads back as null.
        /// </summary>
        private  object context;
        
        public override object GetContext()
        {
            return this.context;
        }
        
        public override void SetContext( object value)
        {
            // Overwrites any earlier value; only the latest object is kept.
            this.context =  value;
        }
    }
    
    /// <summary>
    /// Decision table for decision 132; creating one needs the parser that will use it.
    /// </summary>
    protected sealed class CadTypeDefinition01 : DecisionTable
    {
        public CadTypeDefinition01( MemoParserBase parser) : base()
        {
            // The parser passed in is kept as the recognizer, so each table instance is tied to
            // that one parser.
            this.recognizer =  parser;
            // The number and the seven tables below must refer to the same decision; taking, say,
            // the transition table from another number would pair one decision's transitions with
            // another decision's accept and special data.
            this.decisionNumber = 132;
            this.eot = ExpressionParser.Decision132Eot;
            this.eof = ExpressionParser.Decision132Eof;
            this.min = ExpressionParser.Decision132Min;
            this.max = ExpressionParser.Decision132Max;
            this.accept = ExpressionParser.Decision132Accept;
            this.special = ExpressionParser.Decision132Special;
            // All tables are read from ExpressionParser's static Decision132 members, so every
            // instance for this decision draws on the same source.
            this.transition = ExpressionParser.Decision132Transition;
        }
    }
    
    /// <summary>
    /// Decision table for decision 21, built the same way as the others but from the Decision21
    /// members.
    /// </summary>
    protected sealed class CacheKey : DecisionTable
    {
        public CacheKey( MemoParserBase parser) : base()
        {
            this.recognizer =  parser;
            // Keep this 21 in step with the Decision21 names below if either is changed.
            this.decisionNumber = 21;
            this.eot = ExpressionParser.Decision21Eot;
            this.eof = ExpressionParser.Decision21Eof;
            this.min = ExpressionParser.Decision21Min;
            this.max = ExpressionParser.Decision21Max;
            this.accept = ExpressionParser.Decision21Accept;
            this.special = ExpressionParser.Decision21Special;
            this.transition = ExpressionParser.Decision21Transition;
        }
    }
    
    /// <summary>
    /// Decision table for decision 135.
    /// </summary>
    protected sealed class CadTypeDefinition03 : DecisionTable
    {
        public CadTypeDefinition03( MemoParserBase parser) : base()
        {
            // base() takes no arguments, so every field the table relies on is assigned here,
            // after the base constructor has run.
            this.recognizer =  parser;
            this.decisionNumber = 135;
            this.eot = ExpressionParser.Decision135Eot;
            this.eof = ExpressionParser.Decision135Eof;
            this.min = ExpressionParser.Decision135Min;
            this.max = ExpressionParser.Decision135Max;
            this.accept = ExpressionParser.Decision135Accept;
            this.special = ExpressionParser.Decision135Special;
            this.transition = ExpressionParser.Decision135Transition;
        }
    }
    
    /// <summary>
    /// Stores a reference, not a clone: if a mutable object is set, later changes to that object
    /// show through GetContext.
    /// </summary>
    private sealed class ReferenceNode :  SlotPair
    {
        private  object context;
        
        public override object GetContext()
        {
            return this.context;
        }
        
        public override void SetContext( object value)
        {
            this.context =  value;
        }
    }
    
    /// <summary>
    /// Because the stored type is object, a value type such as an int is boxed on SetContext and
    /// read back as that boxed value.
    /// </summary>
    private sealed class ValueSlot04 :  SlotPair
    {
        private  object context;
        
        public override object GetContext()
        {
            return this.context;
        }
        
        public override void SetContext( object value)
        {
            this.context =  value;
        }
    }
    
    /// <summary>
    /// Private and sealed, so only ExpressionParser code creates these slots and no subclass can
    /// change how the value is held.
    /// </summary>
    private sealed class DirectiveNode :  SlotPair
    {
        private  object context;
        
        public override object GetContext()
        {
            return this.context;
        }
        
        public override void SetContext( object value)
        {
            // No type check happens here; a caller that casts GetContext's result to the wrong
            // type fails at that cast.
            this.context =  value;
        }
    }
    
    private sealed class ValueSlot06 :  SlotPair
    {
        private  object context;
        
        public override object GetContext()
        {
            return this.context;
        }
        
        public override void SetContext( object value)
        {
            this.context =  value;
        }
    }
    
    /// <summary>
    /// Both accessors override SlotPair members, so code holding a plain SlotPair reaches this
    /// field without knowing the concrete class.
    /// </summary>
    private sealed class OperandResult :  SlotPair
    {
        private  object context;
        
        public override object GetContext()
        {
            return this.context;
        }
        
        public override void SetContext( object value)
        {
            this.context =  value;
        }
    }
    
    private sealed class SetNode :  SlotPair
    {
        private  object context;
        
        public override object GetContext()
        {
            return this.context;
        }
        
        public override void SetContext( object value)
        {
            this.context =  value;
        }
    }
    
    private sealed class RepetitionNode :  SlotPair
    {
        private  object context;
        
        public override object GetContext()
        {
            return this.context;
        }
        
        public override void SetContext( object value)
        {
            this.context =  value;
        }
    }
    
    private sealed class ModifierNode :  SlotPair
    {
        private  object context;
        
        public override object GetContext()
        {
            return this.context;
        }
        
        public override void SetContext( object value)
        {
            this.context =  value;
        }
    }
    
    private sealed class ValueSlot11 :  SlotPair
    {
        private  object context;
        
        public override object GetContext()
        {
            return this.context;
        }
        
        public override void SetContext( object value)
        {
            this.context =  value;
        }
    }
    
    private sealed class SequenceNode :  SlotPair
    {
        private  object context;
        
        public override object GetContext()
        {
            return this.context;
        }
        
        public override void SetContext( object value)
        {
            this.context =  value;
        }
    }
    
    private sealed class ComparisonResult :  SlotPair
    {
        private  object context;
        
        public override object GetContext()
        {
            return this.context;
        }
        
        public override void SetContext( object value)
        {
            this.context =  value;
        }
    }
    
    private sealed class ValueSlot14 :  SlotPair
    {
        private  object context;
        
        public override object GetContext()
        {
            return this.context;
        }
        
        public override void SetContext( object value)
        {
            this.context =  value;
        }
    }
    
    /// <summary>
    /// Same contract as the other slots: null until set, and the last write wins.
    /// </summary>
    private sealed class ArgumentNode :  SlotPair
    {
        private  object context;
        
        public override object GetContext()
        {
            return this.context;
        }
        
        public override void SetContext( object value)
        {
            this.context =  value;
        }
    }
    
    private sealed class ValueSlot16 :  SlotPair
    {
        private  object context;
        
        public override object GetContext()
        {
            return this.context;
        }
        
        public override void SetContext( object value)
        {
            this.context =  value;
        }
    }
    
    private sealed class AtomNode :  SlotPair
    {
        private  object context;
        
        public override object GetContext()
        {
            return this.context;
        }
        
        public override void SetContext( object value)
        {
            this.context =  value;
        }
    }
    
    private sealed class ValueSlot18 :  SlotPair
    {
        private  object context;
        
        public override object GetContext()
        {
            return this.context;
        }
        
        public override void SetContext( object value)
        {
            this.context =  value;
        }
    }
    
    private sealed class AssignmentNode :  SlotPair
    {
        private  object context;
        
        public override object GetContext()
        {
            return this.context;
        }
        
        public override void SetContext( object value)
        {
            this.context =  value;
        }
    }
    
    private sealed class TermNode :  SlotPair
    {
        private  object context;
        
        public override object GetContext()
        {
            return this.context;
        }
        
        public override void SetContext( object value)
        {
            this.context =  value;
        }
    }
    
    private sealed class BlockNode :  SlotPair
    {
        private  object context;
        
        public override object GetContext()
        {
            return this.context;
        }
        
        public override void SetContext( object value)
        {
            this.context =  value;
        }
    }
    
    private sealed class RangeNode :  SlotPair
    {
        private  object context;
        
        public override object GetContext()
        {
            return this.context;
        }
        
        public override void SetContext( object value)
        {
            this.context =  value;
        }
    }
    
    private sealed class ClassBuilder :  SlotPair
    {
        private  object context;
        
        public override object GetContext()
        {
            return this.context;
        }
        
        public override void SetContext( object value)
        {
            // Any object, including another slot, can be stored here; the slot keeps it reachable
            // for as long as the slot itself is.
            this.context =  value;
        }
    }
    
    private sealed class ValueSlot24 :  SlotPair
    {
        private  object context;
        
        public override object GetContext()
        {
            return this.context;
        }
        
        public override void SetContext( object value)
        {
            this.context =  value;
        }
    }
    
    private sealed class ValueSlot25 :  SlotPair
    {
        private  object context;
        
        public override object GetContext()
        {
            return this.context;
        }
        
        public override void SetContext( object value)
        {
            this.context =  value;
        }
    }
    
    private sealed class ValueSlot26 :  SlotPair
    {
        private  object context;
        
        public override object GetContext()
        {
            return this.context;
        }
        
        public override void SetContext( object value)
        {
            this.context =  value;
        }
    }
    
    private sealed class ValueSlot27 :  SlotPair
    {
        private  object context;
        
        public override object GetContext()
        {
            return this.context;
        }
        
        public override void SetContext( object value)
        {
            this.context =  value;
        }
    }
    
    private sealed class ClassNode :  SlotPair
    {
        private  object context;
        
        public override object GetContext()
        {
            return this.context;
        }
        
        public override void SetContext( object value)
        {
            this.context =  value;
        }
    }
    
    /// <summary>
    /// Decision table for decision 64.
    /// </summary>
    protected sealed class CadTypeDefinition04 : DecisionTable
    {
        public CadTypeDefinition04( MemoParserBase parser) : base()
        {
            this.recognizer =  parser;
            // These assignments do not depend on each other, so their order does not matter; the
            // table is complete once the constructor returns.
            this.decisionNumber = 64;
            this.eot = ExpressionParser.Decision64Eot;
            this.eof = ExpressionParser.Decision64Eof;
            this.min = ExpressionParser.Decision64Min;
            this.max = ExpressionParser.Decision64Max;
            this.accept = ExpressionParser.Decision64Accept;
            this.special = ExpressionParser.Decision64Special;
            this.transition = ExpressionParser.Decision64Transition;
        }
    }
    
    /// <summary>
    /// Setting a new context only replaces this slot's reference; other holders of the earlier
    /// object still see it unchanged.
    /// </summary>
    private sealed class NameListNode :  SlotPair
    {
        private  object context;
        
        public override object GetContext()
        {
            return this.context;
        }
        
        public override void SetContext( object value)
        {
            this.context =  value;
        }
    }
    
    private sealed class ValueSlot30 :  SlotPair
    {
        private  object context;
        
        public override object GetContext()
        {
            return this.context;
        }
        
        public override void SetContext( object value)
        {
            this.context =  value;
        }
    }
    
    private sealed class GroupResult :  SlotPair
    {
        private  object context;
        
        public override object GetContext()
        {
            return this.context;
        }
        
        public override void SetContext( object value)
        {
            // Reading the context does not clear it, so repeated GetContext calls return the same
            // object until SetContext runs again.
            this.context =  value;
        }
    }
    
    private sealed class GroupBuilder :  SlotPair
    {
        private  object context;
        
        public override object GetContext()
        {
            return this.context;
        }
        
        public override void SetContext( object value)
        {
            this.context =  value;
        }
    }
    
    private sealed class IdentifierNode :  SlotPair
    {
        private  object context;
        
        public override object GetContext()
        {
            return this.context;
        }
        
        public override void SetContext( object value)
        {
            this.context =  value;
        }
    }
    
    /// <summary>
    /// A separate class from AtomNode with the same behaviour; a value stored in one is not visible
    /// through the other.
    /// </summary>
    private sealed class AtomNode2 :  SlotPair
    {
        private  object context;
        
        public override object GetContext()
        {
            return this.context;
        }
        
        public override void SetContext( object value)
        {
            this.context =  value;
        }
    }
    
    private sealed class ExpressionNode :  SlotPair
    {
        private  object context;
        
        public override object GetContext()
        {
            return this.context;
        }
        
        public override void SetContext( object value)
        {
            // The stored reference is returned as-is, without a copy or conversion.
            this.context =  value;
        }
    }
    
    private sealed class ValueSlot36 :  SlotPair
    {
        private  object context;
        
        public override object GetContext()
        {
            return this.context;
        }
        
        public override void SetContext( object value)
        {
            this.context =  value;
        }
    }
    
    /// <summary>
    /// As with every slot here, GetContext returns exactly the reference last passed to SetContext.
    /// </summary>
    private sealed class AlternationNode :  SlotPair
    {
        private  object context;
        
        public override object GetContext()
        {
            return this.context;
        }
        
        public override void SetContext( object value)
        {
            this.context =  value;
        }
    }
    
    private sealed class AlternationBuilder :  SlotPair
    {
        private  object context;
        
        public override object GetContext()
        {
            return this.context;
        }
        
        public override void SetContext( object value)
        {
            this.context =  value;
        }
    }
    
    /// <summary>
    /// Decision table for decision 125, the last of the five defined here.
    /// </summary>
    protected sealed class CadTypeDefinition05 : DecisionTable
    {
        public CadTypeDefinition05( MemoParserBase parser) : base()
        {
            this.recognizer =  parser;
            // As in each table here, the number and every table assigned below come from the same
            // decision, 125.
            this.decisionNumber = 125;
            this.eot = ExpressionParser.Decision125Eot;
            this.eof = ExpressionParser.Decision125Eof;
            this.min = ExpressionParser.Decision125Min;
            this.max = ExpressionParser.Decision125Max;
            this.accept = ExpressionParser.Decision125Accept;
            this.special = ExpressionParser.Decision125Special;
            this.transition = ExpressionParser.Decision125Transition;
        }
    }
}
