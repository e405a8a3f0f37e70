internal sealed partial class ExpressionParser : NodeAdapter
{
    /// <summary>
    /// Parses one group and returns it as a GroupBuilder whose context is the built subtree. It
    /// decides on the next token type: 40 yields a node holding just that token, and 42 starts a
    /// longer form. In that form any number of 98 tokens may follow, then an optional alternation
    /// body, then a required 96 token. On a ReferenceResolutionException the result context comes
    /// from ParseCommandWithFilter instead of a built tree. The method is reached from ParseTerm2
    /// when the lookahead there is 40 or 42.
    /// </summary>
    private ExpressionParser.GroupBuilder ParseGroup()
    {
      int next;
      ExpressionParser.GroupBuilder result = new ExpressionParser.GroupBuilder();
      // The first lookahead token is kept as the payload before anything is consumed, so that
      // SetTokenBounds can later mark where this group starts.
      result.SetPayload(this.input.PeekToken(1));
      object root = (object) null;
      FilterPipeline alternation;
      object groupRoot;
      int alt;
      IIdentityProperties openToken = (IIdentityProperties) null;
      IIdentityProperties starToken = (IIdentityProperties) null;
      IIdentityProperties barToken = (IIdentityProperties) null;
      IIdentityProperties closeToken = (IIdentityProperties) null;
      // Stays null when the 42 form has no body, which the lookahead switch below decides.
      ExpressionParser.AlternationNode body = (ExpressionParser.AlternationNode) null;
      // Each ItemProvider3 collects the tokens matched for one token kind. The tree is then built
      // from these streams, not from the token variables directly.
      ItemProvider3 openStream = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923470998));
      ItemProvider3 starStream = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923471037));
      int first;
      int innerAlt;
      bool done;
      int bodyAlt;
      ItemProvider3 barStream = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923468210));
      ItemProvider3 closeStream = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923471592));
      // Receives the subtree returned by ParseAlternation. It holds at most one entry, because the
      // body is parsed at most once per call.
      alternation = new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923470866));
      // Nesting depth is raised before any token is consumed. The matching decrement sits at the
      // end of the success path and in the error handler.
      ++this.depth;
      try
      {
        // The token type is only inspected here. The same type is then matched and consumed by
        // ParseWithRecovery in the chosen branch, so the dispatch and the match must agree.
        first = this.input.Advance(1);
        if (first == 40)
          alt = 1;
        else if (first == 42)
          alt = 2;
        else
          throw new NamedSpan(string.Empty, 93, 0, (ICounterState) this.input);
        switch (alt)
        {
          case 1:
            // ParseWithRecovery is given the expected type 40 and the GroupOpenToken2 set, and it
            // returns the matched token.
            openToken = (IIdentityProperties) this.ParseWithRecovery(this.input, 40, GroupOpenToken2);
            openStream.Add(openToken);
            result.SetContext(root);
            new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
            // In the 40 form the whole group node is a fresh root with the single opening token
            // added as its field.
            root = this.Builder.Acquire();
            this.Builder.SetField(root, openStream.Serialize());
            result.SetContext(root);
            result.SetContext(root);
            break;
          case 2:
            // In the 42 form the star token is matched first, and it later becomes the root of the
            // group subtree.
            starToken = (IIdentityProperties) this.ParseWithRecovery(this.input, 42, StarToken);
            starStream.Add(starToken);
            // This loop consumes every consecutive 98 token into barStream, and it stops at the
            // first token of any other type. With no 98 tokens present it runs once and consumes
            // nothing.
            do
            {
              innerAlt = 2;
              if (this.input.Advance(1) == 98)
                innerAlt = 1;
              done = false;
              if (innerAlt == 1)
              {
                barToken = (IIdentityProperties) this.ParseWithRecovery(this.input, 98, BarToken);
                barStream.Add(barToken);
              }
              else
                done = true;
            }
            while (!done);
            // The body is optional. bodyAlt starts at 2 (no body) and flips to 1 only when the
            // lookahead is in the case list below.
            bodyAlt = 2;
            next = this.input.Advance(1);
            switch (next)
            {
              // The list holds every type that ParseTerm2 dispatches on, plus 10, 12, 61 and 117.
              // A lookahead outside it skips straight to the closing 96 token.
              case 8: case 10: case 12:
              case 20: case 21: case 22:
              case 28: case 31: case 35: case 40:
              case 42: case 43: case 44: case 45:
              case 49:
              case 60: case 61: case 62: case 63: case 64:
              case 79:
              case 86: case 87: case 88:
              case 91: case 103: case 105:
              case 112: case 113: case 117:
                bodyAlt = 1;
                break;
            }
            if (bodyAlt == 1)
            {
              // PushSet pushes ConcatSite before the nested call, and followIndex-- pops it after
              // the call returns. This keeps the stack at the same depth before and after the
              // body.
              this.PushSet(ConcatSite);
              body = this.ParseAlternation();
              this.state.followIndex--;
              alternation.Add(body.GetContext());
            }
            // The 96 token is required whether or not a body was parsed, so `*` followed directly
            // by the closer parses with an empty body.
            closeToken = (IIdentityProperties) this.ParseWithRecovery(this.input, 96, BacktickToken);
            closeStream.Add(closeToken);
            result.SetContext(root);
            new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
            root = this.Builder.Acquire();
            // Combine makes the serialized star token the root over this fresh node. For example,
            // with a body B the finished subtree is the star token with B as its only child.
            groupRoot = this.Builder.Acquire();
            groupRoot = this.Builder.Combine(starStream.Serialize(), groupRoot);
            // The body is attached only if one was parsed. Otherwise the star-rooted node stays
            // childless.
            if (alternation.HasNext())
              this.Builder.SetField(groupRoot, alternation.GetNext());
            // Resets the body stream once its single entry has been taken.
            alternation.Reset();
            // Only the star-rooted subtree goes into the tree. The bar tokens and the closing
            // token are collected in their streams but are not attached here.
            this.Builder.SetField(root, groupRoot);
            result.SetContext(root);
            result.SetContext(root);
            break;
        }
        // PeekToken(-1) is the last token consumed, which is stored as the end of the group's
        // span.
        result.SetMetadata(this.input.PeekToken(-1));
        // Evaluate turns root into the final node, and SetTokenBounds then records the start token
        // from the payload and the end token from the metadata on that node.
        result.SetContext(this.Builder.Evaluate(root));
        this.Builder.SetTokenBounds(result.GetContext(), (IIdentityProperties) result.GetPayload(), (IIdentityProperties) result.GetMetadata());
        --this.depth;
      }
      catch (ReferenceResolutionException ex)
      {
        --this.depth;
        // The recovery set is built from types 96 and 95. The handler uses ParseCommandWithFilter
        // and does not call ReportError or RecoverFromError the way the other two methods do.
        BitSet2 followSet = BitSet2.Of(96, 95);
        // The result context is whatever ParseCommandWithFilter returns for 56, the follow set,
        // CloserKind 1, a null parse state and the caught exception.
        result.SetContext(this.ParseCommandWithFilter(56, ResourceStrings2.GetString(-923471010), followSet, (RegexParser.ParseState.CloserKind) 1, (RegexParser.ParseState) null, ex));
      }
      return result;
    }
    /// <summary>
    /// Parses one term and returns it as a ReferenceNode. It dispatches on the next token type
    /// across 25 alternatives. Most alternatives wrap a single token. 105 delegates to ParseValue,
    /// and 40 or 42 delegate to ParseGroup. 64 and 60 open lists of nested terms that are parsed by
    /// recursive calls to this method. After any alternative, trailing 98 tokens are consumed.
    /// Errors are reported, recovered from, and turned into an error node by Builder.Resolve.
    /// </summary>
    private ExpressionParser.ReferenceNode ParseTerm2()
    {
      object root;
      ExpressionParser.ReferenceNode result = new ExpressionParser.ReferenceNode();
      // The start token for the node's span is taken before dispatch, and is used both on success
      // and for the error node in the catch block.
      result.SetPayload(this.input.PeekToken(1));
      root = (object) null;
      int alt;
      int next;
      int loopAlt;
      bool done;
      int trailAlt;
      bool trailDone;
      object listRoot;
      IIdentityProperties token45 = (IIdentityProperties) null;
      IIdentityProperties token20 = (IIdentityProperties) null;
      IIdentityProperties token79 = (IIdentityProperties) null;
      IIdentityProperties token87 = (IIdentityProperties) null;
      IIdentityProperties token31 = (IIdentityProperties) null;
      IIdentityProperties token113 = (IIdentityProperties) null;
      IIdentityProperties token44 = (IIdentityProperties) null;
      IIdentityProperties token112 = (IIdentityProperties) null;
      IIdentityProperties token49 = (IIdentityProperties) null;
      IIdentityProperties token21 = (IIdentityProperties) null;
      IIdentityProperties token22 = (IIdentityProperties) null;
      IIdentityProperties token43 = (IIdentityProperties) null;
      IIdentityProperties token62 = (IIdentityProperties) null;
      IIdentityProperties token91 = (IIdentityProperties) null;
      IIdentityProperties token63 = (IIdentityProperties) null;
      IIdentityProperties token86 = (IIdentityProperties) null;
      IIdentityProperties token35 = (IIdentityProperties) null;
      IIdentityProperties token103 = (IIdentityProperties) null;
      IIdentityProperties token88 = (IIdentityProperties) null;
      IIdentityProperties token8 = (IIdentityProperties) null;
      IIdentityProperties token28 = (IIdentityProperties) null;
      IIdentityProperties token64 = (IIdentityProperties) null;
      IIdentityProperties token96 = (IIdentityProperties) null;
      IIdentityProperties token60 = (IIdentityProperties) null;
      IIdentityProperties token94 = (IIdentityProperties) null;
      IIdentityProperties token98 = (IIdentityProperties) null;
      ExpressionParser.AtomNode2 valueNode = (ExpressionParser.AtomNode2) null;
      ExpressionParser.GroupBuilder groupNode = (ExpressionParser.GroupBuilder) null;
      ExpressionParser.ReferenceNode innerTerm = (ExpressionParser.ReferenceNode) null;
      ExpressionParser.ReferenceNode negatedTerm = (ExpressionParser.ReferenceNode) null;
      // There is one token stream per single-token alternative, and each holds at most one token
      // per call. Only the stream of the chosen alternative is filled.
      ItemProvider3 stream45 = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923467920));
      ItemProvider3 stream20 = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923471055));
      ItemProvider3 stream79 = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923471096));
      ItemProvider3 stream87 = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923470619));
      ItemProvider3 stream31 = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923470594));
      ItemProvider3 stream113 = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923471853));
      ItemProvider3 stream44 = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923470648));
      ItemProvider3 stream112 = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923470681));
      ItemProvider3 stream49 = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923470670));
      ItemProvider3 stream21 = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923471556));
      ItemProvider3 stream22 = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923471684));
      ItemProvider3 stream43 = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923470707));
      ItemProvider3 stream62 = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923470695));
      ItemProvider3 stream91 = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923470744));
      ItemProvider3 stream63 = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923470781));
      ItemProvider3 stream86 = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923470803));
      ItemProvider3 stream35 = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923470791));
      ItemProvider3 stream103 = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923471606));
      ItemProvider3 stream88 = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923470826));
      ItemProvider3 stream8 = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923470363));
      ItemProvider3 stream28 = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923470352));
      FilterPipeline valueStream;
      FilterPipeline groupStream;
      ItemProvider3 stream64 = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923471543));
      ItemProvider3 stream96 = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923471592));
      ItemProvider3 stream60 = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923470390));
      ItemProvider3 stream94 = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923470425));
      ItemProvider3 stream98 = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923468210));
      // valueStream and groupStream receive subtrees from ParseValue and ParseGroup rather than
      // raw tokens.
      valueStream = new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923470412));
      groupStream = new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923470462));
      // termStream gathers the nested terms for both list alternatives, 64 and 60. Only one
      // alternative runs per call, and each recursive call builds its own streams, so lists never
      // mix.
      FilterPipeline termStream = new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923471156));
      try
      {
        // The lookahead type picks one of 25 alternatives. Most map to a single token type, but
        // types 40 and 42 share alternative 22.
        switch (this.input.Advance(1))
        {
          case 45:
            alt = 1;
            break;
          case 20:
            alt = 2;
            break;
          case 79:
            alt = 3;
            break;
          case 87:
            alt = 4;
            break;
          case 31:
            alt = 5;
            break;
          case 105:
            alt = 6;
            break;
          case 113:
            alt = 7;
            break;
          case 44:
            alt = 8;
            break;
          case 112:
            alt = 9;
            break;
          case 49:
            alt = 10;
            break;
          case 21:
            alt = 11;
            break;
          case 22:
            alt = 12;
            break;
          case 43:
            alt = 13;
            break;
          case 62:
            alt = 14;
            break;
          case 91:
            alt = 15;
            break;
          case 63:
            alt = 16;
            break;
          case 86:
            alt = 17;
            break;
          case 35:
            alt = 18;
            break;
          case 103:
            alt = 19;
            break;
          case 88:
            alt = 20;
            break;
          case 8:
            alt = 21;
            break;
          // Both group openers are routed to ParseGroup, which makes its own choice between the 40
          // form and the 42 form.
          case 40:
          case 42:
            alt = 22;
            break;
          case 28:
            alt = 23;
            break;
          case 64:
            alt = 24;
            break;
          case 60:
            alt = 25;
            break;
          default:
            // A type outside the 26 listed ones throws NamedSpan carrying 96. That exception's
            // handling depends on whether it is a ReferenceResolutionException, which the catch
            // below expects.
            throw new NamedSpan(string.Empty, 96, 0, (ICounterState) this.input);
        }
        switch (alt)
        {
          case 1:
            // This is the pattern for every single-token alternative: match the expected type, add
            // the token to its stream, then make a fresh root whose only field is that serialized
            // token.
            token45 = (IIdentityProperties) this.ParseWithRecovery(this.input, 45, MinusToken);
            stream45.Add(token45);
            result.SetContext(root);
            new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
            // The node for a single-token term is just a new root with the matched token under it.
            // For example, lookahead 45 yields a root holding the 45 token.
            root = this.Builder.Acquire();
            this.Builder.SetField(root, stream45.Serialize());
            result.SetContext(root);
            result.SetContext(root);
            break;
          case 2:
            token20 = (IIdentityProperties) this.ParseWithRecovery(this.input, 20, Token20);
            stream20.Add(token20);
            result.SetContext(root);
            new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
            root = this.Builder.Acquire();
            this.Builder.SetField(root, stream20.Serialize());
            result.SetContext(root);
            result.SetContext(root);
            break;
          case 3:
            token79 = (IIdentityProperties) this.ParseWithRecovery(this.input, 79, Token79);
            stream79.Add(token79);
            result.SetContext(root);
            new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
            root = this.Builder.Acquire();
            this.Builder.SetField(root, stream79.Serialize());
            result.SetContext(root);
            result.SetContext(root);
            break;
          case 4:
            token87 = (IIdentityProperties) this.ParseWithRecovery(this.input, 87, Token87);
            stream87.Add(token87);
            result.SetContext(root);
            new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
            root = this.Builder.Acquire();
            this.Builder.SetField(root, stream87.Serialize());
            result.SetContext(root);
            result.SetContext(root);
            break;
          case 5:
            token31 = (IIdentityProperties) this.ParseWithRecovery(this.input, 31, Token31);
            stream31.Add(token31);
            result.SetContext(root);
            new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
            root = this.Builder.Acquire();
            this.Builder.SetField(root, stream31.Serialize());
            result.SetContext(root);
            result.SetContext(root);
            break;
          case 6:
            // Token 105 is not consumed here. ParseValue is entered with 105 still next, so that
            // rule must match it itself.
            this.PushSet(Token105);
            valueNode = this.ParseValue();
            this.state.followIndex--;
            valueStream.Add(valueNode.GetContext());
            result.SetContext(root);
            new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
            root = this.Builder.Acquire();
            // GetNext takes the one subtree ParseValue produced and adds it to the new root.
            this.Builder.SetField(root, valueStream.GetNext());
            result.SetContext(root);
            result.SetContext(root);
            break;
          case 7:
            token113 = (IIdentityProperties) this.ParseWithRecovery(this.input, 113, Token113);
            stream113.Add(token113);
            result.SetContext(root);
            new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
            root = this.Builder.Acquire();
            this.Builder.SetField(root, stream113.Serialize());
            result.SetContext(root);
            result.SetContext(root);
            break;
          case 8:
            token44 = (IIdentityProperties) this.ParseWithRecovery(this.input, 44, Token44);
            stream44.Add(token44);
            result.SetContext(root);
            new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
            root = this.Builder.Acquire();
            this.Builder.SetField(root, stream44.Serialize());
            result.SetContext(root);
            result.SetContext(root);
            break;
          case 9:
            token112 = (IIdentityProperties) this.ParseWithRecovery(this.input, 112, Token112);
            stream112.Add(token112);
            result.SetContext(root);
            new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
            root = this.Builder.Acquire();
            this.Builder.SetField(root, stream112.Serialize());
            result.SetContext(root);
            result.SetContext(root);
            break;
          case 10:
            token49 = (IIdentityProperties) this.ParseWithRecovery(this.input, 49, Token49);
            stream49.Add(token49);
            result.SetContext(root);
            new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
            root = this.Builder.Acquire();
            this.Builder.SetField(root, stream49.Serialize());
            result.SetContext(root);
            result.SetContext(root);
            break;
          case 11:
            token21 = (IIdentityProperties) this.ParseWithRecovery(this.input, 21, Token21);
            stream21.Add(token21);
            result.SetContext(root);
            new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
            root = this.Builder.Acquire();
            this.Builder.SetField(root, stream21.Serialize());
            result.SetContext(root);
            result.SetContext(root);
            break;
          case 12:
            token22 = (IIdentityProperties) this.ParseWithRecovery(this.input, 22, Token22);
            stream22.Add(token22);
            result.SetContext(root);
            new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
            root = this.Builder.Acquire();
            this.Builder.SetField(root, stream22.Serialize());
            result.SetContext(root);
            result.SetContext(root);
            break;
          case 13:
            token43 = (IIdentityProperties) this.ParseWithRecovery(this.input, 43, Token43);
            stream43.Add(token43);
            result.SetContext(root);
            new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
            root = this.Builder.Acquire();
            this.Builder.SetField(root, stream43.Serialize());
            result.SetContext(root);
            result.SetContext(root);
            break;
          case 14:
            token62 = (IIdentityProperties) this.ParseWithRecovery(this.input, 62, Token62);
            stream62.Add(token62);
            result.SetContext(root);
            new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
            root = this.Builder.Acquire();
            this.Builder.SetField(root, stream62.Serialize());
            result.SetContext(root);
            result.SetContext(root);
            break;
          case 15:
            token91 = (IIdentityProperties) this.ParseWithRecovery(this.input, 91, Token91);
            stream91.Add(token91);
            result.SetContext(root);
            new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
            root = this.Builder.Acquire();
            this.Builder.SetField(root, stream91.Serialize());
            result.SetContext(root);
            result.SetContext(root);
            break;
          case 16:
            token63 = (IIdentityProperties) this.ParseWithRecovery(this.input, 63, Token63);
            stream63.Add(token63);
            result.SetContext(root);
            new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
            root = this.Builder.Acquire();
            this.Builder.SetField(root, stream63.Serialize());
            result.SetContext(root);
            result.SetContext(root);
            break;
          case 17:
            token86 = (IIdentityProperties) this.ParseWithRecovery(this.input, 86, Token86);
            stream86.Add(token86);
            result.SetContext(root);
            new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
            root = this.Builder.Acquire();
            this.Builder.SetField(root, stream86.Serialize());
            result.SetContext(root);
            result.SetContext(root);
            break;
          case 18:
            token35 = (IIdentityProperties) this.ParseWithRecovery(this.input, 35, Token35);
            stream35.Add(token35);
            result.SetContext(root);
            new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
            root = this.Builder.Acquire();
            this.Builder.SetField(root, stream35.Serialize());
            result.SetContext(root);
            result.SetContext(root);
            break;
          case 19:
            token103 = (IIdentityProperties) this.ParseWithRecovery(this.input, 103, Token103);
            stream103.Add(token103);
            result.SetContext(root);
            new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
            root = this.Builder.Acquire();
            this.Builder.SetField(root, stream103.Serialize());
            result.SetContext(root);
            result.SetContext(root);
            break;
          case 20:
            token88 = (IIdentityProperties) this.ParseWithRecovery(this.input, 88, Token88);
            stream88.Add(token88);
            result.SetContext(root);
            new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
            root = this.Builder.Acquire();
            this.Builder.SetField(root, stream88.Serialize());
            result.SetContext(root);
            result.SetContext(root);
            break;
          case 21:
            token8 = (IIdentityProperties) this.ParseWithRecovery(this.input, 8, Token8);
            stream8.Add(token8);
            result.SetContext(root);
            new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
            root = this.Builder.Acquire();
            this.Builder.SetField(root, stream8.Serialize());
            result.SetContext(root);
            result.SetContext(root);
            break;
          case 22:
            // The group is parsed entirely by ParseGroup, and its subtree is wrapped under a fresh
            // root just like a single token.
            this.PushSet(GroupAtomSite);
            groupNode = this.ParseGroup();
            this.state.followIndex--;
            groupStream.Add(groupNode.GetContext());
            result.SetContext(root);
            new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
            root = this.Builder.Acquire();
            this.Builder.SetField(root, groupStream.GetNext());
            result.SetContext(root);
            result.SetContext(root);
            break;
          case 23:
            token28 = (IIdentityProperties) this.ParseWithRecovery(this.input, 28, Token28);
            stream28.Add(token28);
            result.SetContext(root);
            new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
            root = this.Builder.Acquire();
            this.Builder.SetField(root, stream28.Serialize());
            result.SetContext(root);
            result.SetContext(root);
            break;
          case 24:
            // The 64 token opens a list. It is matched and streamed, but it is not attached to the
            // tree built below.
            token64 = (IIdentityProperties) this.ParseWithRecovery(this.input, 64, Token64);
            stream64.Add(token64);
            // Each pass parses one nested term while the lookahead can start a term. With no such
            // token the list is empty and the loop ends after one check.
            do
            {
              loopAlt = 2;
              next = this.input.Advance(1);
              // These 26 cases are exactly the types this method dispatches on, so the loop
              // continues only when a recursive ParseTerm2 can succeed at the start.
              switch (next)
              {
                case 8:
                case 20: case 21: case 22:
                case 28: case 31: case 35: case 40:
                case 42: case 43: case 44: case 45:
                case 49: case 60:
                case 62: case 63: case 64:
                case 79:
                case 86: case 87: case 88:
                case 91: case 103: case 105:
                case 112: case 113:
                  loopAlt = 1;
                  break;
              }
              done = false;
              if (loopAlt == 1)
              {
                this.PushSet(AlternativeSite);
                // This recursion is what allows lists inside lists. Each nested call consumes its
                // own trailing 98 tokens before control comes back here.
                innerTerm = this.ParseTerm2();
                this.state.followIndex--;
                termStream.Add(innerTerm.GetContext());
              }
              else
                done = true;
            }
            while (!done);
            // The list must end with a 96 token. If anything else follows the last term,
            // ParseWithRecovery receives a mismatch at this point.
            token96 = (IIdentityProperties) this.ParseWithRecovery(this.input, 96, Token96Close);
            stream96.Add(token96);
            result.SetContext(root);
            new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
            root = this.Builder.Acquire();
            listRoot = this.Builder.Acquire();
            // The list root is an imaginary node made by GetValue with type 85 and a text, not
            // from the 64 token. For example, input 64 45 20 96 gives a type-85 node with two
            // children, the 45 term and then the 20 term.
            listRoot = this.Builder.Combine(this.Builder.GetValue(85, ResourceStrings2.GetString(-923469147)), listRoot);
            // All collected terms become children in the order they were parsed.
            while (termStream.HasNext())
              this.Builder.SetField(listRoot, termStream.GetNext());
            // Resets termStream once it has been drained.
            termStream.Reset();
            this.Builder.SetField(root, listRoot);
            result.SetContext(root);
            result.SetContext(root);
            break;
          case 25:
            // The 60 alternative mirrors the 64 one, but nests under NegatedSite, closes with 94
            // instead of 96, and roots the list in an imaginary node of type 13.
            token60 = (IIdentityProperties) this.ParseWithRecovery(this.input, 60, Token60);
            stream60.Add(token60);
            do
            {
              loopAlt = 2;
              next = this.input.Advance(1);
              switch (next)
              {
                case 8:
                case 20: case 21: case 22:
                case 28: case 31: case 35: case 40:
                case 42: case 43: case 44: case 45:
                case 49: case 60:
                case 62: case 63: case 64:
                case 79:
                case 86: case 87: case 88:
                case 91: case 103: case 105:
                case 112: case 113:
                  loopAlt = 1;
                  break;
              }
              done = false;
              if (loopAlt == 1)
              {
                this.PushSet(NegatedSite);
                negatedTerm = this.ParseTerm2();
                this.state.followIndex--;
                termStream.Add(negatedTerm.GetContext());
              }
              else
                done = true;
            }
            while (!done);
            token94 = (IIdentityProperties) this.ParseWithRecovery(this.input, 94, Token94);
            stream94.Add(token94);
            result.SetContext(root);
            new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
            root = this.Builder.Acquire();
            listRoot = this.Builder.Acquire();
            // Here the imaginary root is made with type 13. Apart from the root type, the list
            // children are added the same way as in the 64 case.
            listRoot = this.Builder.Combine(this.Builder.GetValue(13, ResourceStrings2.GetString(-923474287)), listRoot);
            while (termStream.HasNext())
              this.Builder.SetField(listRoot, termStream.GetNext());
            termStream.Reset();
            this.Builder.SetField(root, listRoot);
            result.SetContext(root);
            result.SetContext(root);
            break;
        }
        // After any alternative, every consecutive 98 token is consumed into stream98, and none of
        // them are added to the tree. A run of 98 tokens therefore belongs to the innermost term
        // that precedes it.
        do
        {
          trailAlt = 2;
          if (this.input.Advance(1) == 98)
            trailAlt = 1;
          trailDone = false;
          if (trailAlt == 1)
          {
            token98 = (IIdentityProperties) this.ParseWithRecovery(this.input, 98, BarSite);
            stream98.Add(token98);
          }
          else
            trailDone = true;
        }
        while (!trailDone);
        // The end of the span is the last consumed token, which includes any trailing 98 tokens.
        result.SetMetadata(this.input.PeekToken(-1));
        result.SetContext(this.Builder.Evaluate(root));
        this.Builder.SetTokenBounds(result.GetContext(), (IIdentityProperties) result.GetPayload(), (IIdentityProperties) result.GetMetadata());
      }
      catch (ReferenceResolutionException ex)
      {
        // The error is reported first, then RecoverFromError moves the input on. Resolve then
        // builds an error node that spans from the start token to whatever was consumed last.
        this.ReportError(ex);
        this.RecoverFromError(this.input, ex);
        result.SetContext(this.Builder.Resolve(this.input, (IIdentityProperties) result.GetPayload(), this.input.PeekToken(-1), ex));
      }
      return result;
    }
    /// <summary>
    /// Parses a chain of the form expression, (range, expression)* into one flat node. The first
    /// ParseFilterExpression result is always added. Each further pass runs only when the lookahead
    /// is 43, 88, 98 or 110, and it adds a ParseFieldList node followed by another
    /// ParseFilterExpression node. For example, two passes give root five children in the order
    /// expression, range, expression, range, expression. Errors are reported, recovered from, and
    /// replaced by a Resolve node.
    /// </summary>
    private ExpressionParser.AlternationBuilder ParseAlternatives()
    {
      ExpressionParser.AlternationBuilder result = new ExpressionParser.AlternationBuilder();
      result.SetPayload(this.input.PeekToken(1));
      object root;
      int next;
      ExpressionParser.ClassBuilder first = (ExpressionParser.ClassBuilder) null;
      ExpressionParser.RangeNode range = (ExpressionParser.RangeNode) null;
      ExpressionParser.ClassBuilder rest = (ExpressionParser.ClassBuilder) null;
      try
      {
        root = (object) null;
        // All parts are added as siblings under this one root, so the chain is not nested by pass.
        root = this.Builder.Acquire();
        // ClassStartSite is pushed for the first expression and popped right after the call, so
        // the stack depth is unchanged.
        this.PushSet(ClassStartSite);
        first = this.ParseFilterExpression();
        this.state.followIndex--;
        this.Builder.SetField(root, first.GetContext());
        int alt;
        bool done;
        // The decision is taken on the lookahead alone. ParseFieldList must consume at least one
        // token on each pass for the loop to make progress.
        do
        {
          alt = 2;
          next = this.input.Advance(1);
          switch (next)
          {
            // Only these four types continue the chain. Any other type ends it, leaving just the
            // first expression when none appears.
            case 43:
            case 88:
            case 98:
            case 110:
              alt = 1;
              break;
          }
          done = false;
          if (alt == 1)
          {
            this.PushSet(RangeSite);
            // The range part is parsed under RangeSite. Its subtree is added before the expression
            // that follows it, so the order of children matches the order in the input.
            range = this.ParseFieldList();
            this.state.followIndex--;
            this.Builder.SetField(root, range.GetContext());
            this.PushSet(ClassEndSite);
            // The trailing expression of each pass is parsed under ClassEndSite, not
            // ClassStartSite.
            rest = this.ParseFilterExpression();
            this.state.followIndex--;
            this.Builder.SetField(root, rest.GetContext());
          }
          else
            done = true;
        }
        while (!done);
        // As in the other methods, the last consumed token ends the span, and Evaluate finalizes
        // the root before the bounds are stored.
        result.SetMetadata(this.input.PeekToken(-1));
        result.SetContext(this.Builder.Evaluate(root));
        this.Builder.SetTokenBounds(result.GetContext(), (IIdentityProperties) result.GetPayload(), (IIdentityProperties) result.GetMetadata());
      }
      catch (ReferenceResolutionException ex)
      {
        // The error is reported and recovered from. The context is then replaced by the node
        // Resolve builds from the start token to the last consumed token.
        this.ReportError(ex);
        this.RecoverFromError(this.input, ex);
        result.SetContext(this.Builder.Resolve(this.input, (IIdentityProperties) result.GetPayload(), this.input.PeekToken(-1), ex));
      }
      return result;
    }
}
