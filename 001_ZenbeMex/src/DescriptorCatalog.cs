/// <summary>
/// Builds a fixed, static catalog of NodeSpec descriptors. Each descriptor is a list of FlagNode2
/// entries configured through chained setters, with names fetched from StringTable2 by integer key.
/// The type initializer fills Specs once by calling one factory per entry, in the listed order.
/// Twelve of the 25 factories delegate to CreateBasicSpec or CreateNestedSpec, which produce a
/// named node followed by a hidden node. A child list either gets its own OffsetSource or shares
/// one with other child lists built in the same factory. Some factories also connect separately
/// built specs through ebod and Combine.
/// </summary>
internal static class DescriptorCatalog
{
    /// <summary>
    /// This is built once during type initialization, so an exception in any factory or lookup
    /// surfaces as a TypeInitializationException on first use of the class.
    /// </summary>
    internal static readonly NodeSpec[] Specs = CreateSpecs();

    private static NodeSpec[] CreateSpecs()
    {
        // There are 25 entries: CreateSpec3 first, then CreateSpec19 through CreateSpec44 except
        // 21 and 22, whose contexts appear only in the group and common specs inside CreateSpec20.
        // Array position follows this listing, so inserting or reordering calls shifts the index
        // of every later entry.
        return new NodeSpec[]
        {
            CreateSpec3(), CreateSpec19(), CreateSpec20(), CreateSpec23(), CreateSpec24(),
            CreateSpec25(), CreateSpec26(), CreateSpec27(), CreateSpec28(), CreateSpec29(),
            CreateSpec30(), CreateSpec31(), CreateSpec32(), CreateSpec33(), CreateSpec34(),
            CreateSpec35(), CreateSpec36(), CreateSpec37(), CreateSpec38(), CreateSpec39(),
            CreateSpec40(), CreateSpec41(), CreateSpec42(), CreateSpec43(), CreateSpec44()
        };
    }

    /// <summary>
    /// This is the only factory whose leading node is a (NodeKind8)1 entry rather than a named
    /// StringTable2 lookup.
    /// </summary>
    private static NodeSpec CreateSpec3()
    {
        // One OffsetSource is passed to both SetChildren calls below, so the two child lists of
        // this spec draw from the same instance.
        OffsetSource offsets = new OffsetSource();
        // The optional second node carries 14 children, split by SetChildRange into (0, 10) and
        // (10, 4): the second range starts where the first ends, and 10 + 4 covers all 14 entries.
        // The first node is not hidden, unlike most (NodeKind8)1 nodes in this catalog.
        return new NodeSpec(new FlagNode2[]
        {
            new FlagNode2((NodeKind8)1, (NodeContext3)3),
            new FlagNode2((NodeKind8)2, (NodeContext3)45).SetOptional(true).SetChildren(offsets, new FlagNode2[]
            {
                new FlagNode2((NodeKind8)8, (NodeContext3)5),
                new FlagNode2(StringTable2.Lookup(-2076726616), (NodeContext3)6),
                new FlagNode2(StringTable2.Lookup(-2076726565), (NodeContext3)7),
                new FlagNode2(StringTable2.Lookup(-2076726582), (NodeContext3)8),
                new FlagNode2(StringTable2.Lookup(-2076726586), (NodeContext3)9),
                new FlagNode2(StringTable2.Lookup(-2076726544), (NodeContext3)10),
                new FlagNode2(StringTable2.Lookup(-2076726554), (NodeContext3)11),
                new FlagNode2(StringTable2.Lookup(-2076725993), (NodeContext3)12),
                new FlagNode2(StringTable2.Lookup(-2076726003), (NodeContext3)13),
                new FlagNode2(StringTable2.Lookup(-2076725956), (NodeContext3)14),
                new FlagNode2(StringTable2.Lookup(-2076725981), (NodeContext3)15),
                new FlagNode2(StringTable2.Lookup(-2076725928), (NodeContext3)16),
                new FlagNode2(StringTable2.Lookup(-2076725943), (NodeContext3)17),
                new FlagNode2(StringTable2.Lookup(-2076725947), (NodeContext3)18)
            }).SetChildRange(0, 10).SetChildRange(10, 4),
            new FlagNode2((NodeKind8)3, (NodeContext3)46).SetChildren(offsets, new FlagNode2[]
            {
                new FlagNode2(StringTable2.Lookup(-2076875024), (NodeContext3)47).SetPrimaryFlags((NodeFlags)782).SetSecondaryFlags((NodeFlags)128)
            })
        });
    }

    private static NodeSpec CreateSpec19()
    {
        // This source is shared by the child lists of outer and nested, in the same way
        // CreateSpec3 shares one across its two lists.
        OffsetSource offsets = new OffsetSource();
        // outer holds the value that ebod(typeof(WrappedFilter)) returns, not the bare constructed
        // NodeSpec, so the indexing and final ebod call below work on that returned spec.
        NodeSpec outer = new NodeSpec(new FlagNode2[]
        {
            new FlagNode2(StringTable2.Lookup(-2076725903), (NodeContext3)19).SetPrimaryFlags((NodeFlags)4),
            new FlagNode2((NodeKind8)1, (NodeContext3)1).SetHidden(true),
            new FlagNode2((NodeKind8)3, (NodeContext3)46).SetChildren(offsets, new FlagNode2[]
            {
                new FlagNode2(StringTable2.Lookup(-2076725917), (NodeContext3)49).SetPrimaryFlags((NodeFlags)2062).SetSecondaryFlags((NodeFlags)896)
            })
        }).ebod(typeof(WrappedFilter));
        // nested repeats outer's first node with the same lookup key, context 19 and primary
        // flags, but marked and locked. It has no hidden node, so its (NodeKind8)3 entry sits at
        // index 1 rather than 2.
        NodeSpec nested = new NodeSpec(new FlagNode2[]
        {
            new FlagNode2(StringTable2.Lookup(-2076725903), (NodeContext3)19).SetMarked(true).SetLocked(true).SetPrimaryFlags((NodeFlags)4),
            new FlagNode2((NodeKind8)3, (NodeContext3)46).SetChildren(offsets, new FlagNode2[]
            {
                new FlagNode2(StringTable2.Lookup(-2076725864), (NodeContext3)48).SetSecondaryFlags((NodeFlags)2958)
            })
        });
        // Indices 2 and 1 are the positions of the (NodeKind8)3 entries in the arrays passed to
        // the outer and nested constructors. Each of those entries has exactly one child, taken
        // with [0], and both children come from lists built with the shared offsets.
        FlagNode2.Combine(new FlagNode2[] { outer.ebod()[2].GetChildren()[0], nested.ebod()[1].GetChildren()[0] });
        // This passes a one-element array holding nested to ebod only after Combine has run, and
        // returns whatever ebod returns.
        return outer.ebod(new NodeSpec[] { nested });
    }

    private static NodeSpec CreateSpec20()
    {
        // As in CreateSpec19, one source feeds the child lists of both outer and nested.
        OffsetSource offsets = new OffsetSource();
        // This has the same shape as CreateSpec19's outer, but with context 20, no primary flags
        // on the first node, a hidden node of context 3 instead of 1, and FieldSession as the type
        // given to ebod.
        NodeSpec outer = new NodeSpec(new FlagNode2[]
        {
            new FlagNode2(StringTable2.Lookup(-2076725877), (NodeContext3)20),
            new FlagNode2((NodeKind8)1, (NodeContext3)3).SetHidden(true),
            new FlagNode2((NodeKind8)3, (NodeContext3)46).SetChildren(offsets, new FlagNode2[]
            {
                new FlagNode2(StringTable2.Lookup(-2076725917), (NodeContext3)49).SetPrimaryFlags((NodeFlags)2062).SetSecondaryFlags((NodeFlags)896)
            })
        }).ebod(typeof(FieldSession));

        // group holds a locked named node plus a hidden (NodeKind8)1 node, and it is the only spec
        // in this catalog that is passed inside its own ebod array.
        NodeSpec group = new NodeSpec(new FlagNode2[]
        {
            new FlagNode2(StringTable2.Lookup(-2076725886), (NodeContext3)21).SetLocked(true),
            new FlagNode2((NodeKind8)1, (NodeContext3)3).SetHidden(true)
        });

        // common is a single locked node, and below it is given only nested.
        NodeSpec common = new NodeSpec(new FlagNode2[]
        {
            new FlagNode2(StringTable2.Lookup(-2076725827), (NodeContext3)22).SetLocked(true)
        });

        // nested mirrors outer's first node with the same lookup key and context 20, marked and
        // locked, followed by the node whose child is paired with outer's.
        NodeSpec nested = new NodeSpec(new FlagNode2[]
        {
            new FlagNode2(StringTable2.Lookup(-2076725877), (NodeContext3)20).SetMarked(true).SetLocked(true),
            new FlagNode2((NodeKind8)3, (NodeContext3)46).SetChildren(offsets, new FlagNode2[]
            {
                new FlagNode2(StringTable2.Lookup(-2076725864), (NodeContext3)48).SetSecondaryFlags((NodeFlags)2958)
            })
        });

        // This is the same pairing as in CreateSpec19: index 2 in outer and index 1 in nested are
        // the (NodeKind8)3 entries, and each contributes its only child.
        FlagNode2.Combine(new FlagNode2[] { outer.ebod()[2].GetChildren()[0], nested.ebod()[1].GetChildren()[0] });
        // Wiring happens only after all four specs exist, because each array below refers to specs
        // constructed above.
        outer.ebod(new NodeSpec[] { group, common, nested });
        // group is passed inside its own array, so the references among these specs loop back to
        // group.
        group.ebod(new NodeSpec[] { group, common, nested });
        // common lists only nested, while outer and group both list group, common and nested.
        common.ebod(new NodeSpec[] { nested });

        // This returns outer itself, the spec produced by ebod(typeof(FieldSession)), after the
        // wiring calls on it.
        return outer;
    }

    private static NodeSpec CreateSpec23()
    {
        // There are two nodes with no flags set, and the hidden node uses context 2, which no
        // other spec here uses.
        return new NodeSpec(new FlagNode2[]
        {
            new FlagNode2(StringTable2.Lookup(-2076725846), (NodeContext3)23),
            new FlagNode2((NodeKind8)1, (NodeContext3)2).SetHidden(true)
        });
    }

    private static NodeSpec CreateSpec24()
    {
        // The five children are covered by SetChildRange(0, 5) and use a fresh OffsetSource that
        // no other list shares.
        return new NodeSpec(new FlagNode2[]
        {
            new FlagNode2(StringTable2.Lookup(-2076718242), (NodeContext3)24).SetPrimaryFlags((NodeFlags)4096).SetSecondaryFlags((NodeFlags)910),
            new FlagNode2((NodeKind8)1, (NodeContext3)3).SetHidden(true),
            new FlagNode2((NodeKind8)3, (NodeContext3)46).SetChildren(new OffsetSource(), new FlagNode2[]
            {
                new FlagNode2(StringTable2.Lookup(-2076725856), (NodeContext3)56),
                new FlagNode2(StringTable2.Lookup(-2076725808), (NodeContext3)57),
                new FlagNode2(StringTable2.Lookup(-2076725823), (NodeContext3)58),
                new FlagNode2(StringTable2.Lookup(-2076725773), (NodeContext3)59),
                new FlagNode2(StringTable2.Lookup(-2076725790), (NodeContext3)60)
            }).SetChildRange(0, 5)
        });
    }

    private static NodeSpec CreateSpec25()
    {
        // The (NodeKind8)3 node is optional and has four children but no SetChildRange call,
        // unlike CreateSpec24 and CreateSpec40.
        return new NodeSpec(new FlagNode2[]
        {
            new FlagNode2(StringTable2.Lookup(-2076894775), (NodeContext3)25).SetPrimaryFlags((NodeFlags)1049359).SetSecondaryFlags((NodeFlags)128),
            new FlagNode2((NodeKind8)1, (NodeContext3)3).SetHidden(true),
            new FlagNode2((NodeKind8)3, (NodeContext3)46).SetOptional(true).SetChildren(new OffsetSource(), new FlagNode2[]
            {
                new FlagNode2(StringTable2.Lookup(-2076726254), (NodeContext3)52),
                new FlagNode2(StringTable2.Lookup(-2076726258), (NodeContext3)53),
                new FlagNode2(StringTable2.Lookup(-2076726221), (NodeContext3)55),
                new FlagNode2(StringTable2.Lookup(-2076726235), (NodeContext3)54)
            })
        });
    }

    private static NodeSpec CreateSpec26()
    {
        // The first node uses the same lookup key as the child in CreateSpec3, and the only child
        // uses the same key and context 53 as one of CreateSpec25's children.
        return new NodeSpec(new FlagNode2[]
        {
            new FlagNode2(StringTable2.Lookup(-2076875024), (NodeContext3)26).SetPrimaryFlags((NodeFlags)14).SetSecondaryFlags((NodeFlags)896),
            new FlagNode2((NodeKind8)1, (NodeContext3)3).SetHidden(true),
            new FlagNode2((NodeKind8)3, (NodeContext3)46).SetChildren(new OffsetSource(), new FlagNode2[]
            {
                new FlagNode2(StringTable2.Lookup(-2076726258), (NodeContext3)53)
            })
        });
    }

    private static NodeSpec CreateSpec27()
    {
        // This reuses CreateSpec19's lookup key under context 27, with a hidden node of context 1
        // as in CreateSpec19.
        return new NodeSpec(new FlagNode2[]
        {
            new FlagNode2(StringTable2.Lookup(-2076725903), (NodeContext3)27).SetPrimaryFlags((NodeFlags)8192),
            new FlagNode2((NodeKind8)1, (NodeContext3)1).SetHidden(true)
        });
    }

    /// <summary>
    /// CreateSpec28 through CreateSpec35 and CreateSpec43 differ only in the lookup key, context
    /// and primary flags they pass to CreateBasicSpec, and their secondary flags come out as 0.
    /// </summary>
    private static NodeSpec CreateSpec28()
    {
        return CreateBasicSpec(StringTable2.Lookup(-2076896511), (NodeContext3)28, (NodeFlags)2129920);
    }

    private static NodeSpec CreateSpec29()
    {
        return CreateBasicSpec(StringTable2.Lookup(-2076896464), (NodeContext3)29, (NodeFlags)2130000);
    }

    private static NodeSpec CreateSpec30()
    {
        return CreateBasicSpec(StringTable2.Lookup(-2076726192), (NodeContext3)30, (NodeFlags)2130000);
    }

    private static NodeSpec CreateSpec31()
    {
        return CreateBasicSpec(StringTable2.Lookup(-2076887426), (NodeContext3)31, (NodeFlags)2113600);
    }

    private static NodeSpec CreateSpec32()
    {
        return CreateBasicSpec(StringTable2.Lookup(-2076726193), (NodeContext3)32, (NodeFlags)2179072);
    }

    private static NodeSpec CreateSpec33()
    {
        return CreateBasicSpec(StringTable2.Lookup(-2076726204), (NodeContext3)33, (NodeFlags)2113536);
    }

    private static NodeSpec CreateSpec34()
    {
        return CreateBasicSpec(StringTable2.Lookup(-2076726155), (NodeContext3)34, (NodeFlags)2113536);
    }

    private static NodeSpec CreateSpec35()
    {
        return CreateBasicSpec(StringTable2.Lookup(-2076726117), (NodeContext3)35, (NodeFlags)2113632);
    }

    /// <summary>
    /// CreateSpec36 to CreateSpec38 go through CreateNestedSpec, so each gets the basic two-node
    /// spec plus a marked, locked copy of its named node; 36 and 37 pass identical flags.
    /// </summary>
    private static NodeSpec CreateSpec36()
    {
        return CreateNestedSpec(StringTable2.Lookup(-2076726134), (NodeContext3)36, (NodeFlags)14, (NodeFlags)128);
    }

    private static NodeSpec CreateSpec37()
    {
        return CreateNestedSpec(StringTable2.Lookup(-2076726086), (NodeContext3)37, (NodeFlags)14, (NodeFlags)128);
    }

    private static NodeSpec CreateSpec38()
    {
        return CreateNestedSpec(StringTable2.Lookup(-2076726102), (NodeContext3)38, (NodeFlags)526, (NodeFlags)128);
    }

    private static NodeSpec CreateSpec39()
    {
        // This adds a third, visible (NodeKind8)1 node with context 4 after the hidden one, the
        // same tail that CreateSpec44 has.
        return new NodeSpec(new FlagNode2[]
        {
            new FlagNode2(StringTable2.Lookup(-2076936386), (NodeContext3)39).SetPrimaryFlags((NodeFlags)14).SetSecondaryFlags((NodeFlags)128),
            new FlagNode2((NodeKind8)1, (NodeContext3)3).SetHidden(true),
            new FlagNode2((NodeKind8)1, (NodeContext3)4)
        });
    }

    private static NodeSpec CreateSpec40()
    {
        // The (NodeKind8)1 node here is not hidden, and the two children are covered by
        // SetChildRange(0, 2).
        return new NodeSpec(new FlagNode2[]
        {
            new FlagNode2(StringTable2.Lookup(-2076726053), (NodeContext3)40).SetSecondaryFlags((NodeFlags)2190),
            new FlagNode2((NodeKind8)1, (NodeContext3)3),
            new FlagNode2((NodeKind8)3, (NodeContext3)46).SetChildren(new OffsetSource(), new FlagNode2[]
            {
                new FlagNode2(StringTable2.Lookup(-2076725917), (NodeContext3)50),
                new FlagNode2(StringTable2.Lookup(-2076726069), (NodeContext3)51)
            }).SetChildRange(0, 2)
        });
    }

    private static NodeSpec CreateSpec41()
    {
        // This is a single node with primary flags only, and no hidden node follows it.
        return new NodeSpec(new FlagNode2[]
        {
            new FlagNode2(StringTable2.Lookup(-2076726080), (NodeContext3)41).SetPrimaryFlags((NodeFlags)524288)
        });
    }

    private static NodeSpec CreateSpec42()
    {
        // This is a single node with only secondary flags set.
        return new NodeSpec(new FlagNode2[]
        {
            new FlagNode2(StringTable2.Lookup(-2076726019), (NodeContext3)42).SetSecondaryFlags((NodeFlags)1024)
        });
    }

    private static NodeSpec CreateSpec43()
    {
        return CreateBasicSpec(StringTable2.Lookup(-2076726036), (NodeContext3)43, (NodeFlags)131072);
    }

    private static NodeSpec CreateSpec44()
    {
        return new NodeSpec(new FlagNode2[]
        {
            new FlagNode2(StringTable2.Lookup(-2076725480), (NodeContext3)44).SetPrimaryFlags((NodeFlags)262144),
            new FlagNode2((NodeKind8)1, (NodeContext3)3).SetHidden(true),
            new FlagNode2((NodeKind8)1, (NodeContext3)4)
        });
    }

    /// <summary>
    /// Builds the basic spec, then passes ebod a one-element array whose spec holds one node made
    /// from the same arguments, marked and locked, like the first node of the nested specs in
    /// CreateSpec19 and CreateSpec20.
    /// </summary>
    private static NodeSpec CreateNestedSpec(string name, NodeContext3 context, NodeFlags primaryFlags, NodeFlags secondaryFlags)
    {
        return CreateBasicSpec(name, context, primaryFlags, secondaryFlags).ebod(new NodeSpec[]
        {
            new NodeSpec(new FlagNode2[] { new FlagNode2(name, context).SetMarked(true).SetLocked(true).SetPrimaryFlags(primaryFlags).SetSecondaryFlags(secondaryFlags) })
        });
    }

    private static NodeSpec CreateBasicSpec(string name, NodeContext3 context, NodeFlags primaryFlags)
    {
        // Supplies 0 as the secondary flags, so specs built through this overload always carry 0
        // there.
        return CreateBasicSpec(name, context, primaryFlags, 0);
    }

    private static NodeSpec CreateBasicSpec(string name, NodeContext3 context, NodeFlags primaryFlags, NodeFlags secondaryFlags)
    {
        // Every spec made here is the named node followed by a hidden (NodeKind8)1 node with
        // context 3.
        return new NodeSpec(new FlagNode2[]
        {
            new FlagNode2(name, context).SetPrimaryFlags(primaryFlags).SetSecondaryFlags(secondaryFlags),
            new FlagNode2((NodeKind8)1, (NodeContext3)3).SetHidden(true)
        });
    }
}
