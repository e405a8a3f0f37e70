internal sealed partial class ExpressionParser : NodeAdapter
	{
		/// <summary>
		/// Builds a ListNode in one of two forms, chosen by the first value from eswi.Advance(1).
		/// The value 77, 82 or 45 leads to an optional modifier, an identifier, and then any number
		/// of pairs, each made of a 6 token and an expression. The value 64 leads to a leading
		/// expression followed by the same kind of pairs. Any other value throws NamedSpan with
		/// code 54. On a ReferenceResolutionException the node is still returned, with a context
		/// built by Builder.Resolve.
		/// </summary>
		private ExpressionParser.ListNode ParseBlockBody()
		{
			ExpressionParser.ListNode ret;
			ret = new ExpressionParser.ListNode();
			// The payload is captured before anything is parsed, because both the final Builder
			// call and the catch block read it back through GetPayload.
			ret.SetPayload(eswi.__nb559268ea56d8fcc779fb343(1));
			object ddescriptor = null;
			FilterPipeline lineType_codes;
			ItemProvider3 text_codes;
			FilterPipeline startLine_codes;
			FilterPipeline comment_codes;
			int alt233;
			ItemProvider3 codes;
			IIdentityProperties tokenId276;
			IIdentityProperties tokenId277;
			IIdentityProperties tokenId278;
			IIdentityProperties tokenId279;
			IIdentityProperties tokenId280;
			ExpressionParser.ModifierNode startLine_LINELXDEFStartLineResult = null;
			ExpressionParser.IdentifierNode comment_AcDbSummaryCommentResult = null;
			ExpressionParser.ExpressionNode patternValue_OtherValValResult = null;
			ExpressionParser.ExpressionNode patternValue_EndLineResult = null;
			// The collectors are created before the try so that the assembly step can drain them.
			// The ItemProvider3 instances receive raw tokens from ParseWithRecovery. The
			// FilterPipeline instances receive the contexts of nested nodes.
			codes = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923468210));
			text_codes = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923471435));
			startLine_codes = new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923471483));
			comment_codes = new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923471515));
			lineType_codes = new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923471489));
			try
			{      // for error handling
				{
					// The single value returned here selects the whole alternative. The checks
					// inside each case use further Advance(1) calls.
					alt233 = eswi.Advance(1);
					switch (alt233)
					{
						case 77: case 82: case 45: 
							{
								// Inside the shared case, only 77 or 82 triggers ParseModifier.
								// For example, an input starting with 45 skips straight to
								// ParseIdentifier, and startLine_codes stays empty.
								if (eswi.Advance(1) == 77 || eswi.Advance(1) == 82)
								{
									// Every nested parse in this file is bracketed by a PushSet
									// call before it and state.fgwk-- after it. Keep each pair
									// together when reordering steps, or the two will drift out of
									// balance.
									PushSet(ListStartToken);
									startLine_LINELXDEFStartLineResult = ParseModifier();
									state.fgwk--;
									startLine_codes.Add(startLine_LINELXDEFStartLineResult.GetContext());
								}
								PushSet(ElementStartToken);
								comment_AcDbSummaryCommentResult = ParseIdentifier();
								state.fgwk--;
								comment_codes.Add(comment_AcDbSummaryCommentResult.GetContext());
								// Any run of 98 values before the pairs is consumed one at a time
								// into codes.
								while (eswi.Advance(1) == 98)
								{
									tokenId276 = (IIdentityProperties)this.ParseWithRecovery(eswi,98,ListSeparatorToken);
									codes.Add(tokenId276);
								}
								
								// Each pass consumes one 6 token, any 98 values, and one
								// expression. As a result, text_codes and lineType_codes grow in
								// step: two pairs leave two entries in each.
								while (eswi.Advance(1) == 6)
								{
									tokenId277 = (IIdentityProperties)this.ParseWithRecovery(eswi,6,PairOpenToken);
									
									text_codes.Add(tokenId277);
									while (eswi.Advance(1) == 98)
									{
										tokenId278 = (IIdentityProperties)this.ParseWithRecovery(eswi,98,PairSeparatorToken);
										codes.Add(tokenId278);
									}
									
									PushSet(PairCloseToken);
									patternValue_EndLineResult = ParseExpression();
									state.fgwk--;
									lineType_codes.Add(patternValue_EndLineResult.GetContext());
								}
								
								// ddescriptor is still null at this point, so the node's context
								// is cleared before a fresh descriptor is acquired on the lines
								// below.
								ret.SetContext(ddescriptor);
								new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923468248), ret.GetContext());
								ddescriptor = this.Builder.Acquire();
								{
									// The tree starts as Builder.Combine of the GetValue(68, ...)
									// value with a freshly acquired object. Children are then
									// attached with SetField in the order the parts were parsed.
									object remainderTree = this.Builder.Acquire();
									remainderTree = this.Builder.Combine(this.Builder.GetValue(68, ResourceStrings2.GetString(-923469463)), remainderTree);
									
									// The modifier field is written only when ParseModifier ran.
									// Resetting afterwards leaves the collector empty for the next
									// use.
									if (startLine_codes.HasNext()) this.Builder.SetField(remainderTree,startLine_codes.GetNext());
									startLine_codes.Reset();
									// comment_codes holds exactly one context here, because the
									// identifier is parsed exactly once in this case.
									this.Builder.SetField(remainderTree,comment_codes.GetNext());
									// Each pass writes one 6 token (through Serialize) and then
									// one expression context, so the pairs reappear in source
									// order. For example, two pairs yield four fields: token,
									// expression, token, expression.
									while (((text_codes.HasNext() || lineType_codes.HasNext())))
									{
										this.Builder.SetField(remainderTree,text_codes.Serialize());
										this.Builder.SetField(remainderTree,lineType_codes.GetNext());
									}
									// Both collectors are reset after being drained so that no
									// entries remain once the method returns.
									text_codes.Reset();
									lineType_codes.Reset();
									
									this.Builder.SetField(ddescriptor,remainderTree);
								}
								ret.SetContext(ddescriptor);
								ret.SetContext(ddescriptor);
								break;
							}
						
						// This form has no modifier or identifier. The leading expression and the
						// expressions that follow each 6 token all go into lineType_codes, so
						// their order there matches the input.
						case 64: 
							{
								PushSet(AlternateStartToken);
								patternValue_OtherValValResult = ParseExpression();
								state.fgwk--;
								lineType_codes.Add(patternValue_OtherValValResult.GetContext());
								while (eswi.Advance(1) == 6)
								{
									tokenId279 = (IIdentityProperties)this.ParseWithRecovery(eswi,6,AlternateOptionToken);
									
									text_codes.Add(tokenId279);
									while (eswi.Advance(1) == 98)
									{
										tokenId280 = (IIdentityProperties)this.ParseWithRecovery(eswi,98,AlternateSeparatorToken);
										codes.Add(tokenId280);
									}
									
									PushSet(AlternateEndToken);
									patternValue_EndLineResult = ParseExpression();
									state.fgwk--;
									lineType_codes.Add(patternValue_EndLineResult.GetContext());
								}
								
								ret.SetContext(ddescriptor);
								new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923468248), ret.GetContext());
								ddescriptor = this.Builder.Acquire();
								{
									object remainderTree = this.Builder.Acquire();
									remainderTree = this.Builder.Combine(this.Builder.GetValue(68, ResourceStrings2.GetString(-923469463)), remainderTree);
									
									this.Builder.SetField(remainderTree,lineType_codes.GetNext());
									while (((text_codes.HasNext() || lineType_codes.HasNext())))
									{
										this.Builder.SetField(remainderTree,text_codes.Serialize());
										this.Builder.SetField(remainderTree,lineType_codes.GetNext());
									}
									text_codes.Reset();
									lineType_codes.Reset();
									
									this.Builder.SetField(ddescriptor,remainderTree);
								}
								ret.SetContext(ddescriptor);
								ret.SetContext(ddescriptor);
								break;
							}
						
						default: 
							{
								// A lookahead matching neither case is rejected with code 54,
								// before any collector has been filled.
								throw new NamedSpan(string.Empty, 54, 0, (ICounterState)eswi);
							}
						
					}
				}
				// After either case, the node is finished by passing
				// eswi.__nb559268ea56d8fcc779fb343(-1) to __n1c1e3b504edacf73cb42f51e, evaluating
				// ddescriptor into the context, and handing context, payload and metadata to the
				// Builder.
				ret.__n1c1e3b504edacf73cb42f51e(eswi.__nb559268ea56d8fcc779fb343(-1));
				ret.SetContext(this.Builder.Evaluate(ddescriptor));
				this.Builder.__ncae76ca38745565678fa8165(ret.GetContext(), (IIdentityProperties)ret.GetPayload(), (IIdentityProperties)ret.GetMetadata());
			}
			catch (ReferenceResolutionException ex)
			{
				// The error is reported and recovery is run before Resolve is called. The context
				// that Resolve returns replaces whatever partial context the try block had set.
				this.ReportError(ex);
				RecoverFromError(eswi, ex);
				ret.SetContext(this.Builder.Resolve(eswi, (IIdentityProperties)ret.GetPayload(), eswi.__nb559268ea56d8fcc779fb343(-1), ex));
			}
			return ret;
		}
		
		/// <summary>
		/// Accepts a single token whose lookahead is 77 or 82. Any other value throws
		/// TargetDescriptor with a null set. The resulting tree has one field: the Builder value of
		/// that token.
		/// </summary>
		private ExpressionParser.ModifierNode ParseModifier()
		{
			ExpressionParser.ModifierNode ret;
			ret = new ExpressionParser.ModifierNode();
			ret.SetPayload(eswi.__nb559268ea56d8fcc779fb343(1));
			IIdentityProperties tokenId278 = null;
			
			try
			{      // for error handling
				{
					object remainderTree = this.Builder.Acquire();
					tokenId278 = eswi.__nb559268ea56d8fcc779fb343(1);
					
					if (eswi.Advance(1) == 77 || eswi.Advance(1) == 82)
					{
						eswi.Reset();
						this.Builder.SetField(remainderTree,this.Builder.GetValue(tokenId278));
						// state.fgwl is set to false only on the success path. Neither the throw
						// nor the catch block touches it.
						state.fgwl = false;
						ret.__n1c1e3b504edacf73cb42f51e(eswi.__nb559268ea56d8fcc779fb343(-1));
						ret.SetContext(this.Builder.Evaluate(remainderTree));
						this.Builder.__ncae76ca38745565678fa8165(ret.GetContext(), (IIdentityProperties)ret.GetPayload(), (IIdentityProperties)ret.GetMetadata());
					}
					else
					{
						throw new TargetDescriptor((BitSet2)null, (ICounterState)eswi);
					}
				}
			}
			catch (ReferenceResolutionException ex)
			{
				this.ReportError(ex);
				RecoverFromError(eswi, ex);
				ret.SetContext(this.Builder.Resolve(eswi, (IIdentityProperties)ret.GetPayload(), eswi.__nb559268ea56d8fcc779fb343(-1), ex));
			}
			return ret;
		}
		/// <summary>
		/// Parses one token that ParseWithRecovery expects to be 45 (under NameToken). The node's
		/// tree is that token's Builder value alone.
		/// </summary>
		private ExpressionParser.IdentifierNode ParseIdentifier()
		{
			ExpressionParser.IdentifierNode ret;
			ret = new ExpressionParser.IdentifierNode();
			ret.SetPayload(eswi.__nb559268ea56d8fcc779fb343(1));
			object ddescriptor = null;
			IIdentityProperties tokenId279;
			object uddetext_CODE3text;
			
			try
			{      // for error handling
				{
					ddescriptor = null;
					ddescriptor = this.Builder.Acquire();
					tokenId279 = (IIdentityProperties)this.ParseWithRecovery(eswi,45,NameToken);
					uddetext_CODE3text = this.Builder.GetValue(tokenId279);
					this.Builder.SetField(ddescriptor,uddetext_CODE3text);
					ret.__n1c1e3b504edacf73cb42f51e(eswi.__nb559268ea56d8fcc779fb343(-1));
					ret.SetContext(this.Builder.Evaluate(ddescriptor));
					this.Builder.__ncae76ca38745565678fa8165(ret.GetContext(), (IIdentityProperties)ret.GetPayload(), (IIdentityProperties)ret.GetMetadata());
				}
			}
			catch (ReferenceResolutionException ex)
			{
				this.ReportError(ex);
				RecoverFromError(eswi, ex);
				ret.SetContext(this.Builder.Resolve(eswi, (IIdentityProperties)ret.GetPayload(), eswi.__nb559268ea56d8fcc779fb343(-1), ex));
			}
			return ret;
		}
		
		/// <summary>
		/// Parses this sequence: a required 64 token, optional 98 values, an optional 117 token, an
		/// operand, more 98 values, an optional group introduced by 21, a required 96 token, and
		/// trailing 98 values. The group holds one term and, if a 103 token follows, a second term.
		/// The assembled tree keeps the 117 token, the operand and the group.
		/// </summary>
		private ExpressionParser.ExpressionNode ParseExpression()
		{
			ExpressionParser.ExpressionNode ret;
			ret = new ExpressionParser.ExpressionNode();
			ret.SetPayload(eswi.__nb559268ea56d8fcc779fb343(1));
			FilterPipeline patternValues;
			object ddescriptor = null;
			ItemProvider3 text_codes;
			ItemProvider3 lineType_codes;
			ItemProvider3 codes;
			ItemProvider3 prefix_codes;
			ItemProvider3 optional_codes;
			ItemProvider3 repeat_codes;
			IIdentityProperties tokenId280;
			IIdentityProperties tokenId281;
			IIdentityProperties tokenId282;
			IIdentityProperties tokenId283;
			IIdentityProperties tokenId284;
			IIdentityProperties tokenId285;
			IIdentityProperties tokenId286;
			IIdentityProperties tokenId287;
			IIdentityProperties tokenId288;
			IIdentityProperties tokenId289;
			ExpressionParser.ArgumentNode wsValue_DashValResult = null;
			ExpressionParser.ReferenceNode wsValue_OtherValValResult = null;
			ExpressionParser.ReferenceNode wsValue_OtherValResult = null;
			FilterPipeline dashValue_code;
			lineType_codes = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923471543));
			codes = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923468210));
			text_codes = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923471578));
			prefix_codes = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923471556));
			optional_codes = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923471606));
			repeat_codes = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923471592));
			patternValues = new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923471115));
			dashValue_code = new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923471156));
			try
			{      // for error handling
				tokenId280 = (IIdentityProperties)this.ParseWithRecovery(eswi,64,GroupOpenToken);
				lineType_codes.Add(tokenId280);
				while (eswi.Advance(1) == 98)
				{
					tokenId281 = (IIdentityProperties)this.ParseWithRecovery(eswi,98,GroupItemToken);
					codes.Add(tokenId281);
				}
				
				if (eswi.Advance(1) == 117)
				{
					tokenId282 = (IIdentityProperties)this.ParseWithRecovery(eswi,117,GroupQualifierToken);
					text_codes.Add(tokenId282);
				}
				PushSet(GroupBodyToken);
				wsValue_DashValResult = ParseOperand2();
				state.fgwk--;
				patternValues.Add(wsValue_DashValResult.GetContext());
				while (eswi.Advance(1) == 98)
				{
					tokenId283 = (IIdentityProperties)this.ParseWithRecovery(eswi,98,GroupCloseToken);
					codes.Add(tokenId283);
				}
				
				// The 21 group is optional as a whole. The second term inside it needs a 103 token
				// after the first term.
				if (eswi.Advance(1) == 21)
				{
					tokenId284 = (IIdentityProperties)this.ParseWithRecovery(eswi,21,OptionalOpenToken);
					prefix_codes.Add(tokenId284);
					while (eswi.Advance(1) == 98)
					{
						tokenId285 = (IIdentityProperties)this.ParseWithRecovery(eswi,98,OptionalItemToken);
						codes.Add(tokenId285);
					}
					
					PushSet(OptionalBodyToken);
					wsValue_OtherValValResult = ParseTerm2();
					state.fgwk--;
					dashValue_code.Add(wsValue_OtherValValResult.GetContext());
					if (eswi.Advance(1) == 103)
					{
						tokenId286 = (IIdentityProperties)this.ParseWithRecovery(eswi,103,OptionalAltOpenToken);
						optional_codes.Add(tokenId286);
						while (eswi.Advance(1) == 98)
						{
							tokenId287 = (IIdentityProperties)this.ParseWithRecovery(eswi,98,OptionalAltItemToken);
							codes.Add(tokenId287);
						}
						
						PushSet(czre);
						wsValue_OtherValResult = ParseTerm2();
						state.fgwk--;
						dashValue_code.Add(wsValue_OtherValResult.GetContext());
					}
				}
				// The 96 token is required whether or not the optional group appeared.
				tokenId288 = (IIdentityProperties)this.ParseWithRecovery(eswi,96,RepeatToken);
				repeat_codes.Add(tokenId288);
				while (eswi.Advance(1) == 98)
				{
					tokenId289 = (IIdentityProperties)this.ParseWithRecovery(eswi,98,RepeatItemToken);
					codes.Add(tokenId289);
				}
				
				ret.SetContext(ddescriptor);
				new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923468248), ret.GetContext());
				ddescriptor = this.Builder.Acquire();
				{
					object remainderTree = this.Builder.Acquire();
					// This tree starts as Combine of GetValue(40, ...) with a freshly acquired
					// object. Fields are appended in the order written below.
					remainderTree = this.Builder.Combine(this.Builder.GetValue(40, ResourceStrings2.GetString(-923474171)), remainderTree);
					
					if (text_codes.HasNext()) this.Builder.SetField(remainderTree,text_codes.Serialize());
					text_codes.Reset();
					this.Builder.SetField(remainderTree,patternValues.GetNext());
					if (prefix_codes.HasNext() || optional_codes.HasNext() || dashValue_code.HasNext())
					{
						this.Builder.SetField(remainderTree,prefix_codes.Serialize());
						this.Builder.SetField(remainderTree,dashValue_code.GetNext());
						if (optional_codes.HasNext() || dashValue_code.HasNext())
						{
							this.Builder.SetField(remainderTree,optional_codes.Serialize());
							this.Builder.SetField(remainderTree,dashValue_code.GetNext());
						}
						optional_codes.Reset();
						dashValue_code.Reset();
					}
					// These resets run whether or not the group was written, so every group
					// collector is empty by the end of assembly.
					prefix_codes.Reset();
					optional_codes.Reset();
					dashValue_code.Reset();
					this.Builder.SetField(ddescriptor,remainderTree);
				}
				ret.SetContext(ddescriptor);
				ret.SetContext(ddescriptor);
				ret.__n1c1e3b504edacf73cb42f51e(eswi.__nb559268ea56d8fcc779fb343(-1));
				ret.SetContext(this.Builder.Evaluate(ddescriptor));
				this.Builder.__ncae76ca38745565678fa8165(ret.GetContext(), (IIdentityProperties)ret.GetPayload(), (IIdentityProperties)ret.GetMetadata());
			}
			catch (ReferenceResolutionException ex)
			{
				this.ReportError(ex);
				RecoverFromError(eswi, ex);
				ret.SetContext(this.Builder.Resolve(eswi, (IIdentityProperties)ret.GetPayload(), eswi.__nb559268ea56d8fcc779fb343(-1), ex));
			}
			return ret;
		}
		/// <summary>
		/// Same shape as ParseIdentifier. It parses one token expected to be 45 (under
		/// TypeNameToken) and makes that token's Builder value the sole field.
		/// </summary>
		private ExpressionParser.ArgumentNode ParseOperand2()
		{
			ExpressionParser.ArgumentNode ret;
			ret = new ExpressionParser.ArgumentNode();
			ret.SetPayload(eswi.__nb559268ea56d8fcc779fb343(1));
			object ddescriptor = null;
			IIdentityProperties tokenId288;
			object uddetext_CODE49;
			
			try
			{      // for error handling
				{
					ddescriptor = null;
					ddescriptor = this.Builder.Acquire();
					tokenId288 = (IIdentityProperties)this.ParseWithRecovery(eswi,45,TypeNameToken);
					uddetext_CODE49 = this.Builder.GetValue(tokenId288);
					this.Builder.SetField(ddescriptor,uddetext_CODE49);
					ret.__n1c1e3b504edacf73cb42f51e(eswi.__nb559268ea56d8fcc779fb343(-1));
					ret.SetContext(this.Builder.Evaluate(ddescriptor));
					this.Builder.__ncae76ca38745565678fa8165(ret.GetContext(), (IIdentityProperties)ret.GetPayload(), (IIdentityProperties)ret.GetMetadata());
				}
			}
			catch (ReferenceResolutionException ex)
			{
				this.ReportError(ex);
				RecoverFromError(eswi, ex);
				ret.SetContext(this.Builder.Resolve(eswi, (IIdentityProperties)ret.GetPayload(), eswi.__nb559268ea56d8fcc779fb343(-1), ex));
			}
			return ret;
		}
		
		/// <summary>
		/// Parses this sequence: a required 74 token, an optional 45 token preceded by 98 values,
		/// more 98 values, exactly one of 105 or 113, and a required 100 token. The tree is rooted
		/// at the serialized 74 token, then holds the 45 token if present and whichever of 105 or
		/// 113 was read.
		/// </summary>
		private ExpressionParser.ParameterListNode ParseParameterList()
		{
			ExpressionParser.ParameterListNode ret;
			ret = new ExpressionParser.ParameterListNode();
			ret.SetPayload(eswi.__nb559268ea56d8fcc779fb343(1));
			object ddescriptor = null;
			int alt266;
			ItemProvider3 codes;
			IIdentityProperties tokenId289;
			IIdentityProperties tokenId290;
			IIdentityProperties tokenId291;
			IIdentityProperties tokenId292;
			IIdentityProperties tokenId293;
			IIdentityProperties tokenId294;
			IIdentityProperties tokenId295;
			ItemProvider3 x7value;
			ItemProvider3 x8value;
			ItemProvider3 x9value;
			ItemProvider3 x10value;
			ItemProvider3 x73value;
			x7value = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923471193));
			codes = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923468210));
			x8value = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923467920));
			x9value = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923471866));
			x10value = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923471853));
			x73value = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923471389));
			try
			{      // for error handling
				tokenId289 = (IIdentityProperties)this.ParseWithRecovery(eswi,74,DeclarationStartToken);
				x7value.Add(tokenId289);
				// Whether the 45 part is present is decided by this.daag.bwjs(eswi) returning 1,
				// not by a single Advance(1) comparison.
				if (this.daag.bwjs(eswi) == 1)
				{
					while (eswi.Advance(1) == 98)
					{
						tokenId290 = (IIdentityProperties)this.ParseWithRecovery(eswi,98,DeclarationItemToken);
						codes.Add(tokenId290);
					}
					
					tokenId291 = (IIdentityProperties)this.ParseWithRecovery(eswi,45,DeclarationSeparatorToken);
					x8value.Add(tokenId291);
				}
				while (eswi.Advance(1) == 98)
				{
					tokenId292 = (IIdentityProperties)this.ParseWithRecovery(eswi,98,DeclarationModifierToken);
					codes.Add(tokenId292);
				}
				
				{
					// Exactly one of 105 or 113 must come next. Anything else throws NamedSpan
					// with code 66.
					alt266 = eswi.Advance(1);
					switch (alt266)
					{
						case 105: 
							{
								tokenId293 = (IIdentityProperties)this.ParseWithRecovery(eswi,105,DeclarationIntegerToken);
								x9value.Add(tokenId293);
								break;
							}
						
						case 113: 
							{
								tokenId294 = (IIdentityProperties)this.ParseWithRecovery(eswi,113,DeclarationUnsignedToken);
								x10value.Add(tokenId294);
								break;
							}
						
						default: 
							{
								throw new NamedSpan(string.Empty, 66, 0, (ICounterState)eswi);
							}
						
					}
				}
				tokenId295 = (IIdentityProperties)this.ParseWithRecovery(eswi,100,DeclarationTailToken);
				x73value.Add(tokenId295);
				ret.SetContext(ddescriptor);
				new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923468248), ret.GetContext());
				ddescriptor = this.Builder.Acquire();
				{
					object remainderTree = this.Builder.Acquire();
					// Unlike the other methods in this class, the root here is the serialized 74
					// token rather than a GetValue constant.
					remainderTree = this.Builder.Combine(x7value.Serialize(), remainderTree);
					
					if (x8value.HasNext()) this.Builder.SetField(remainderTree,x8value.Serialize());
					x8value.Reset();
					// Only one of x9value and x10value can hold a token, because the switch above
					// takes a single branch. The other HasNext check therefore fails.
					if (x9value.HasNext()) this.Builder.SetField(remainderTree,x9value.Serialize());
					x9value.Reset();
					if (x10value.HasNext()) this.Builder.SetField(remainderTree,x10value.Serialize());
					x10value.Reset();
					
					this.Builder.SetField(ddescriptor,remainderTree);
				}
				ret.SetContext(ddescriptor);
				ret.SetContext(ddescriptor);
				ret.__n1c1e3b504edacf73cb42f51e(eswi.__nb559268ea56d8fcc779fb343(-1));
				ret.SetContext(this.Builder.Evaluate(ddescriptor));
				this.Builder.__ncae76ca38745565678fa8165(ret.GetContext(), (IIdentityProperties)ret.GetPayload(), (IIdentityProperties)ret.GetMetadata());
			}
			catch (ReferenceResolutionException ex)
			{
				this.ReportError(ex);
				RecoverFromError(eswi, ex);
				ret.SetContext(this.Builder.Resolve(eswi, (IIdentityProperties)ret.GetPayload(), eswi.__nb559268ea56d8fcc779fb343(-1), ex));
			}
			return ret;
		}
		/// <summary>
		/// Builds an ErrorSlot in one of two forms, chosen by the first lookahead. Values 8, 20,
		/// 21, 44, 45, 60 and 124 lead to a long form: alternatives separated by 22 tokens, a 61
		/// token, a run of blocks, and a closing 95 token. The values listed on the else-if line
		/// lead to a short form that delegates to ParseExpression2. A ReferenceResolutionException
		/// is handled by RunParseWithFilter rather than by the report-and-recover steps used
		/// elsewhere in this class.
		/// </summary>
		private ExpressionParser.ErrorSlot ParseTypeSpecifier()
		{
			ExpressionParser.ErrorSlot ret;
			ret = new ExpressionParser.ErrorSlot();
			ret.SetPayload(eswi.__nb559268ea56d8fcc779fb343(1));
			object ddescriptor = null;
			FilterPipeline shxRangeCodes;
			FilterPipeline normalPatternCodes;
			FilterPipeline expressionCodes;
			ChainLink normalCodesList;
			int alt272;
			IIdentityProperties tokenId302;
			IIdentityProperties tokenId303;
			IIdentityProperties tokenId306;
			IIdentityProperties tokenId307 = null;
			IIdentityProperties tokenId308 = null;
			ExpressionParser.AlternationBuilder sHXPatternValue_ShxValResult = null;
			ExpressionParser.AlternationBuilder sHXPatternValue_HexValResult = null;
			ExpressionParser.BlockNode standardPattern_DashValResult = null;
			ExpressionParser.ExpressionSlot sHXnormalPatternValue_ValResult = null;
			ItemProvider3 codes;
			ItemProvider3 separator_codes;
			ItemProvider3 open_codes;
			ItemProvider3 close_codes;
			IDataTable _t;
			int _cnt284;
			int _cnt287;
			bool emptyBlock;
			codes = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923471684));
			separator_codes = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923468210));
			open_codes = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923467867));
			close_codes = new ItemProvider3(this.Builder, ResourceStrings2.GetString(-923467854));
			shxRangeCodes = new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923471183));
			normalPatternCodes = new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923468208));
			expressionCodes = new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923471212));
			try
			{      // for error handling
				{
					alt272 = eswi.Advance(1);
					// The range tests match pairs of values. For example, both 20 and 21 satisfy
					// the second clause, and both 44 and 45 satisfy the third.
					if ((alt272 == 8 || ((alt272 >= 20 && alt272 <= 21) || ((alt272 >= 44 && alt272 <= 45) || alt272 == 60 || alt272 == 124))))
					{
						PushSet(PrimaryStartToken);
						sHXPatternValue_ShxValResult = ParseAlternatives();
						state.fgwk--;
						shxRangeCodes.Add(sHXPatternValue_ShxValResult.GetContext());
						while (eswi.Advance(1) == 22)
						{
							tokenId307 = (IIdentityProperties)this.ParseWithRecovery(eswi,22,PrimaryOpenToken);
							codes.Add(tokenId307);
							while (eswi.Advance(1) == 98)
							{
								tokenId308 = (IIdentityProperties)this.ParseWithRecovery(eswi,98,PrimaryItemToken);
								separator_codes.Add(tokenId308);
							}
							
							PushSet(PrimaryCloseToken);
							sHXPatternValue_HexValResult = ParseAlternatives();
							state.fgwk--;
							shxRangeCodes.Add(sHXPatternValue_HexValResult.GetContext());
						}
						
						// A 61 token is required after the alternatives, before the block run
						// begins.
						tokenId302 = (IIdentityProperties)this.ParseWithRecovery(eswi,61,MemberAccessToken);
						open_codes.Add(tokenId302);
						while (eswi.Advance(1) == 98)
						{
							tokenId303 = (IIdentityProperties)this.ParseWithRecovery(eswi,98,MemberItemToken);
							separator_codes.Add(tokenId303);
						}
						
						// The accumulated list is seeded with an ElementRecord built from 101
						// before any block rows are appended.
						normalCodesList = new ChainLink((IIdentityProperties)new ElementRecord(101));
						emptyBlock = false;
						// Each pass parses one block and stops as soon as the lookahead is 95.
						// Otherwise it takes the next table from normalPatternCodes and appends
						// its rows to normalCodesList. An empty table ends the loop with
						// emptyBlock set.
						for ( ;;)
						{
							PushSet(PostfixStartToken);
							standardPattern_DashValResult = ParseBlock2();
							state.fgwk--;
							normalPatternCodes.Add(standardPattern_DashValResult.GetContext());
							if (eswi.Advance(1) == 95)
							{
								break;
							}
							// The cast requires the contexts added from ParseBlock2 to be
							// IDataTable. An InvalidCastException would escape, because only
							// ReferenceResolutionException is caught.
							_t = (IDataTable)normalPatternCodes.GetNext();
							if (_t.GetCount() == 0)
							{
								emptyBlock = true;
								break;
							}
							// The rows are copied without touching the token stream.
							_t.GetValue(_t.GetCount() - 1);
							for (_cnt284 = 0;_cnt284 < _t.GetCount();_cnt284++)
							{
								normalCodesList.Append(_t.GetRow(_cnt284));
							}
						}
						
						// When the loop ended on 95 and rows were collected, one more table's rows
						// are appended. The merged list is then added back into
						// normalPatternCodes.
						if (!emptyBlock && normalCodesList.GetCount() > 0)
						{
							IDataTable _t285;
							_t285 = (IDataTable)normalPatternCodes.GetNext();
							for (_cnt287 = 0;_cnt287 < _t285.GetCount();_cnt287++)
							{
								normalCodesList.Append(_t285.GetRow(_cnt287));
							}
							normalPatternCodes.Add(normalCodesList);
						}
						// The closing token must be 95, the same value that ends the block loop
						// above.
						tokenId306 = (IIdentityProperties)this.ParseWithRecovery(eswi,95,PostfixEndToken);
						close_codes.Add(tokenId306);
						ret.SetContext(ddescriptor);
						new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923468248), ret.GetContext());
						ddescriptor = this.Builder.Acquire();
						{
							object remainderTree = this.Builder.Acquire();
							// The long form's tree starts from GetValue(97, ...). The alternatives
							// are written first, followed by one entry from normalPatternCodes.
							remainderTree = this.Builder.Combine(this.Builder.GetValue(97, ResourceStrings2.GetString(-923469252)), remainderTree);
							
							if (!shxRangeCodes.HasNext()) throw new EndOfInputException();
							while (shxRangeCodes.HasNext())
							{
								this.Builder.SetField(remainderTree,shxRangeCodes.GetNext());
							}
							shxRangeCodes.Reset();
							this.Builder.SetField(remainderTree,normalPatternCodes.GetNext());
							this.Builder.SetField(ddescriptor,remainderTree);
						}
						ret.SetContext(ddescriptor);
						ret.SetContext(ddescriptor);
					}
					else if (alt272 == 22 || alt272 == 28 || alt272 == 31 || alt272 == 35 || alt272 == 38 || alt272 == 43 || alt272 == 49 || alt272 == 62 || alt272 == 69 || alt272 == 79 || (alt272 >= 86 && alt272 <= 88) || alt272 == 91 || alt272 == 96 || alt272 == 103 || alt272 == 105 || (alt272 >= 112 && alt272 <= 113) || (alt272 >= 122 && alt272 <= 123))
					{
						// In the short form, the expression is parsed and its context collected,
						// but the descriptor gets a single field: the GetValue(56, ...) constant.
						PushSet(PostfixOperatorToken);
						sHXnormalPatternValue_ValResult = ParseExpression2();
						state.fgwk--;
						expressionCodes.Add(sHXnormalPatternValue_ValResult.GetContext());
						ret.SetContext(ddescriptor);
						new FilterPipeline(this.Builder, ResourceStrings2.GetString(-923468248), ret.GetContext());
						ddescriptor = this.Builder.Acquire();
						this.Builder.SetField(ddescriptor,this.Builder.GetValue(56, ResourceStrings2.GetString(-923469819)));
						ret.SetContext(ddescriptor);
						ret.SetContext(ddescriptor);
					}
					else
					{
						// A lookahead outside both sets throws NamedSpan with code 70.
						throw new NamedSpan(string.Empty, 70, 0, (ICounterState)eswi);
					}
				}
				ret.__n1c1e3b504edacf73cb42f51e(eswi.__nb559268ea56d8fcc779fb343(-1));
				ret.SetContext(this.Builder.Evaluate(ddescriptor));
				this.Builder.__ncae76ca38745565678fa8165(ret.GetContext(), (IIdentityProperties)ret.GetPayload(), (IIdentityProperties)ret.GetMetadata());
			}
			catch (ReferenceResolutionException ex)
			{
				// This catch block does not call ReportError or RecoverFromError. It passes a
				// follow set containing only 95, the value 56, a resource string and closer kind 2
				// to RunParseWithFilter, and uses the result as the node's context.
				BitSet2 followSet = BitSet2.Of(95);
				ret.SetContext(RunParseWithFilter(56, ResourceStrings2.GetString(-923471262), followSet, (RegexParser.ParseState.CloserKind)2, (RegexParser.ParseState)null, ex));
			}
			return ret;
		}
	}
