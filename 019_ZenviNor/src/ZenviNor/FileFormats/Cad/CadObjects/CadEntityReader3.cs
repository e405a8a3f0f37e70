/*
 * Reads group-code/value pairs into CAD objects as a visitor. Each Visit method starts from the
 * pair already held in EntityCodeValue, pulls further pairs through OwnerLink.ReadNextCodeValue
 * and stores them on the visited object. The multileader reader walks nested sections in a fixed
 * order: context data opened by code 300, then leader nodes (302), each holding leader lines that
 * run from 304 to 305, then trailing 272/273 values up to 301. It leaves the first pair it did not
 * consume in EntityCodeValue for the next stage. When reading is handed to another object's
 * ReadEntityData, its return value is stored in pendingCodeValue. The block parameter visitors
 * share one pattern: run ReadDbEvalExprParameter, stop on a code 100 pair, and otherwise turn the
 * current pair into a CadParameter filed in a list chosen by the current block name.
 */
using System;
using ZenviNor.FileFormats.Cad.CadObjects.Blocks;
using ZenviNor.FileFormats.Cad.CadParameters;

namespace ZenviNor.FileFormats.Cad.CadObjects;

internal sealed partial class CadEntityReader3 : CadObjectVisitor
{
	public override void Visit(CadMLeader leader)
	{
		// Cleared first so that this call leaves no pending value behind unless the block branch
		// at the end runs and sets it again.
		pendingCodeValue = null;
		CadMLeaderContextData cadMLeaderContextData;
		// Context data is read only when the current pair has code 300. Otherwise the whole
		// section is skipped and only the block check at the end applies.
		if (EntityCodeValue.Code == 300)
		{
			cadMLeaderContextData = new CadMLeaderContextData();
			// The condition is tested before each read, so the loop reads the pair that ends it
			// (302, 301, 0 or a code of 1000 or more). That pair matches no case below and stays
			// in EntityCodeValue for the loops that follow. Any other code without a case is
			// dropped.
			while (EntityCodeValue.Code != 302 && EntityCodeValue.Code != 301 && EntityCodeValue.Code != 0 && EntityCodeValue.Code < 1000)
			{
				EntityCodeValue = OwnerLink.ReadNextCodeValue();
				// Vectors are filled one coordinate at a time. For example 10/20/30 give BasePoint
				// X/Y/Z, and the 11 to 16 series do the same for the other vectors, so each pair
				// overwrites only its own component.
				switch (EntityCodeValue.Attribute)
				{
				case CadEntityAttribute.Cad010:
					cadMLeaderContextData.BasePoint.X = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad020:
					cadMLeaderContextData.BasePoint.Y = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad030:
					cadMLeaderContextData.BasePoint.Z = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad040:
					cadMLeaderContextData.ContentScale = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad041:
					cadMLeaderContextData.TextHeight = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad140:
					cadMLeaderContextData.ArrowHeadSize = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad145:
					cadMLeaderContextData.TextLandingGap = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad290:
					cadMLeaderContextData.HasMText = EntityCodeValue.GetBoolValue();
					continue;
				case CadEntityAttribute.Cad304:
					cadMLeaderContextData.DefaultText = EntityCodeValue.Value;
					continue;
				case CadEntityAttribute.Cad340:
					cadMLeaderContextData.TextStyleID = EntityCodeValue.Value;
					continue;
				case CadEntityAttribute.Cad170:
					cadMLeaderContextData.TextLineSpacingStyle = EntityCodeValue.GetShortValue();
					continue;
				case CadEntityAttribute.Cad171:
					cadMLeaderContextData.TextAttachmentType = EntityCodeValue.GetShortValue();
					continue;
				case CadEntityAttribute.Cad172:
					cadMLeaderContextData.TextFlowDirection = EntityCodeValue.GetShortValue();
					continue;
				case CadEntityAttribute.Cad141:
					cadMLeaderContextData.TextBackgroundScaleFactor = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad291:
					cadMLeaderContextData.TextBackgroundColorOn = EntityCodeValue.GetBoolValue();
					continue;
				case CadEntityAttribute.Cad292:
					cadMLeaderContextData.TextBackgroundFillOn = EntityCodeValue.GetBoolValue();
					continue;
				case CadEntityAttribute.Cad011:
					cadMLeaderContextData.TextNormalDirection.X = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad021:
					cadMLeaderContextData.TextNormalDirection.Y = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad031:
					cadMLeaderContextData.TextNormalDirection.Z = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad012:
					cadMLeaderContextData.TextLocationPoint.X = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad022:
					cadMLeaderContextData.TextLocationPoint.Y = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad032:
					cadMLeaderContextData.TextLocationPoint.Z = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad173:
					cadMLeaderContextData.TextColumnType = EntityCodeValue.GetShortValue();
					continue;
				case CadEntityAttribute.Cad293:
					cadMLeaderContextData.UseTextAutoheight = EntityCodeValue.GetBoolValue();
					continue;
				case CadEntityAttribute.Cad142:
					cadMLeaderContextData.ColumnWidth = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad143:
					cadMLeaderContextData.TextColumnGutterWidth = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad294:
					cadMLeaderContextData.TextColumnFlowReversed = EntityCodeValue.GetBoolValue();
					continue;
				case CadEntityAttribute.Cad144:
					cadMLeaderContextData.TextColumnHeight = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad295:
					cadMLeaderContextData.TextUseWordBreak = EntityCodeValue.GetBoolValue();
					continue;
				case CadEntityAttribute.Cad296:
					cadMLeaderContextData.HasBlock = EntityCodeValue.GetBoolValue();
					continue;
				case CadEntityAttribute.Cad341:
					cadMLeaderContextData.BlockContentId = EntityCodeValue.GetStringValue();
					continue;
				case CadEntityAttribute.Cad013:
					cadMLeaderContextData.TextDirectionPoint.X = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad023:
					cadMLeaderContextData.TextDirectionPoint.Y = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad033:
					cadMLeaderContextData.TextDirectionPoint.Z = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad014:
					cadMLeaderContextData.BlockContentNormalDirection.X = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad024:
					cadMLeaderContextData.BlockContentNormalDirection.Y = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad034:
					cadMLeaderContextData.BlockContentNormalDirection.Z = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad015:
					cadMLeaderContextData.BlockContentPosition.X = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad025:
					cadMLeaderContextData.BlockContentPosition.Y = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad035:
					cadMLeaderContextData.BlockContentPosition.Z = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad093:
					cadMLeaderContextData.BlockContentColor = EntityCodeValue.GetIntValue();
					continue;
				case CadEntityAttribute.Cad047:
					// Each 47 pair is appended, so the matrix list grows in file order and holds
					// as many values as the file supplies; the count is not checked here.
					cadMLeaderContextData.BlockTransformationMatrixList.Add(EntityCodeValue.GetDoubleValue());
					continue;
				// Plane origin and axes take X/Y/Z from 110/120/130, 111/121/131 and 112/122/132.
				// Their Z cases sit ahead of the X and Y cases, which has no effect on matching.
				case CadEntityAttribute.Cad130:
					cadMLeaderContextData.PlaneOriginPoint.Z = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad131:
					cadMLeaderContextData.PlaneXAxisDirection.Z = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad132:
					cadMLeaderContextData.PlaneYAxisDirection.Z = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad297:
					cadMLeaderContextData.PlaneNormalReversed = EntityCodeValue.GetBoolValue();
					continue;
				case CadEntityAttribute.Cad110:
					cadMLeaderContextData.PlaneOriginPoint.X = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad120:
					cadMLeaderContextData.PlaneOriginPoint.Y = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad111:
					cadMLeaderContextData.PlaneXAxisDirection.X = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad121:
					cadMLeaderContextData.PlaneXAxisDirection.Y = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad112:
					cadMLeaderContextData.PlaneYAxisDirection.X = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad122:
					cadMLeaderContextData.PlaneYAxisDirection.Y = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad016:
					cadMLeaderContextData.BlockContentScale.X = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad026:
					cadMLeaderContextData.BlockContentScale.Y = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad036:
					cadMLeaderContextData.BlockContentScale.Z = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad176:
					cadMLeaderContextData.Attribute176 = EntityCodeValue.GetShortValue();
					continue;
				case CadEntityAttribute.Cad177:
					cadMLeaderContextData.Attribute177 = EntityCodeValue.GetShortValue();
					continue;
				case CadEntityAttribute.Cad174:
					cadMLeaderContextData.TextLeftAttachmentType = EntityCodeValue.GetShortValue();
					continue;
				case CadEntityAttribute.Cad175:
					cadMLeaderContextData.TextRightAttachmentType = EntityCodeValue.GetShortValue();
					continue;
				case CadEntityAttribute.Cad090:
					cadMLeaderContextData.TextColor = EntityCodeValue.GetIntValue();
					continue;
				case CadEntityAttribute.Cad091:
					cadMLeaderContextData.TextBackgroundColor = EntityCodeValue.GetIntValue();
					continue;
				case CadEntityAttribute.Cad045:
					cadMLeaderContextData.TextLineSpacingFactor = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad046:
					cadMLeaderContextData.BlockContentRotation = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad092:
					cadMLeaderContextData.TextBackgroundTransparency = EntityCodeValue.GetIntValue();
					continue;
				case CadEntityAttribute.Cad043:
					cadMLeaderContextData.TextWidth = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad042:
					cadMLeaderContextData.TextRotation = EntityCodeValue.GetDoubleValue();
					continue;
				case CadEntityAttribute.Cad044:
					cadMLeaderContextData.Attribute044 = EntityCodeValue.GetDoubleValue();
					continue;
				}
			}
			// Assigned before the node loop so that the 272/273 values read later can be stored
			// through leader.ContextData.
			leader.ContextData = cadMLeaderContextData;
			// Each 302 pair starts one leader node. After that node's lines and its optional 271
			// and 303 pairs are consumed, another 302 starts the next node.
			while (EntityCodeValue.Code == 302)
			{
				// The overloaded Visit on the context data reads the node. The next line then
				// takes the last entry of GetLeaderNodes() as that node, so at least one node is
				// expected to exist by then.
				Visit(cadMLeaderContextData);
				CadMLeaderNode cadMLeaderNode = cadMLeaderContextData.GetLeaderNodes()[cadMLeaderContextData.GetLeaderNodes().Count - 1];
				// Each 304 pair opens one leader line, which is read up to its closing 305 and
				// then attached to the current node.
				while (EntityCodeValue.Code == 304)
				{
					CadMLeaderLine cadMLeaderLine = new CadMLeaderLine();
					// The current break info and break are tracked per line and start as null.
					// Break coordinates that arrive before any 90 or 11 pair therefore have
					// nowhere to go.
					CadMLeaderContextBreakInfo cadMLeaderContextBreakInfo = null;
					CadMLeaderContextBreak cadMLeaderContextBreak = null;
					// This loop uses the same pre-read test as the context loop. The closing 305
					// is read inside the loop, matches no case, and is kept out of Parameters by
					// the check at the end of the body.
					while (EntityCodeValue.Code != 305 && EntityCodeValue.Code != 0 && EntityCodeValue.Code < 1000)
					{
						EntityCodeValue = OwnerLink.ReadNextCodeValue();
						switch (EntityCodeValue.Attribute)
						{
						// A 10 pair starts a new leader point holding only X. The following 20 and
						// 30 pairs set Y and Z on the last point, so they expect a 10 pair before
						// them. For example 10=1, 20=2, 30=0, 10=5, 20=6, 30=0 yields the points
						// (1,2,0) and (5,6,0).
						case CadEntityAttribute.Cad010:
						{
							Cad3DPoint item = new Cad3DPoint
							{
								X = EntityCodeValue.GetDoubleValue()
							};
							cadMLeaderLine.LeaderPoints.Add(item);
							continue;
						}
						// Inside a leader line, code 90 is a break segment index rather than the
						// text colour it sets in the context section. Each 90 pair starts a new
						// break info, and 11 pairs that follow attach their breaks to it.
						case CadEntityAttribute.Cad090:
							cadMLeaderContextBreakInfo = new CadMLeaderContextBreakInfo();
							cadMLeaderContextBreakInfo.SegmentIndex = EntityCodeValue.GetIntValue();
							cadMLeaderLine.BreakInfos.Add(cadMLeaderContextBreakInfo);
							continue;
						case CadEntityAttribute.Cad091:
							cadMLeaderLine.LeaderLineIndex = EntityCodeValue.GetIntValue();
							continue;
						case CadEntityAttribute.Cad170:
							cadMLeaderLine.LeaderType = EntityCodeValue.GetShortValue();
							continue;
						case CadEntityAttribute.Cad020:
							cadMLeaderLine.LeaderPoints[cadMLeaderLine.LeaderPoints.Count - 1].Y = EntityCodeValue.GetDoubleValue();
							continue;
						case CadEntityAttribute.Cad092:
							cadMLeaderLine.Color = EntityCodeValue.GetIntValue();
							continue;
						case CadEntityAttribute.Cad171:
							cadMLeaderLine.Weight = EntityCodeValue.GetIntValue();
							continue;
						case CadEntityAttribute.Cad040:
							cadMLeaderLine.ArrowSize = EntityCodeValue.GetDoubleValue();
							continue;
						case CadEntityAttribute.Cad093:
							cadMLeaderLine.Flags = EntityCodeValue.GetIntValue();
							continue;
						case CadEntityAttribute.Cad030:
							cadMLeaderLine.LeaderPoints[cadMLeaderLine.LeaderPoints.Count - 1].Z = EntityCodeValue.GetDoubleValue();
							continue;
						case CadEntityAttribute.Cad011:
							// An 11 pair starts a new break. The break is added to the current
							// break info only if a 90 pair came earlier, but it still becomes the
							// target of the 21 to 32 pairs that follow.
							cadMLeaderContextBreak = new CadMLeaderContextBreak();
							cadMLeaderContextBreak.StartPoint.X = EntityCodeValue.GetDoubleValue();
							cadMLeaderContextBreakInfo?.Breaks.Add(cadMLeaderContextBreak);
							continue;
						case CadEntityAttribute.Cad021:
							// Start and end coordinates after the X are written only when an 11
							// pair has started a break. Otherwise they are dropped.
							if (cadMLeaderContextBreak != null)
							{
								cadMLeaderContextBreak.StartPoint.Y = EntityCodeValue.GetDoubleValue();
							}
							continue;
						case CadEntityAttribute.Cad031:
							if (cadMLeaderContextBreak != null)
							{
								cadMLeaderContextBreak.StartPoint.Z = EntityCodeValue.GetDoubleValue();
							}
							continue;
						case CadEntityAttribute.Cad012:
							if (cadMLeaderContextBreak != null)
							{
								cadMLeaderContextBreak.EndPoint.X = EntityCodeValue.GetDoubleValue();
							}
							continue;
						case CadEntityAttribute.Cad022:
							if (cadMLeaderContextBreak != null)
							{
								cadMLeaderContextBreak.EndPoint.Y = EntityCodeValue.GetDoubleValue();
							}
							continue;
						case CadEntityAttribute.Cad032:
							if (cadMLeaderContextBreak != null)
							{
								cadMLeaderContextBreak.EndPoint.Z = EntityCodeValue.GetDoubleValue();
							}
							continue;
						}
						// Pairs with no case are kept in Parameters, keyed by attribute. The
						// terminator that ends the loop is not kept.
						if (EntityCodeValue.Code != 305 && EntityCodeValue.Code != 0 && EntityCodeValue.Code < 1000)
						{
							cadMLeaderLine.Parameters.Add(EntityCodeValue.Attribute, EntityCodeValue.Value);
						}
					}
					// Only the first break of the first break info is copied to the line's summary
					// fields. For example, 90=2 followed by 11/21/31 and 12/22/32 gives
					// BreakPointIndex 2 with that break's start and end points. Later breaks
					// remain only in BreakInfos.
					if (cadMLeaderLine.BreakInfos.Count > 0 && cadMLeaderLine.BreakInfos[0].Breaks.Count > 0)
					{
						cadMLeaderLine.BreakPointIndex = cadMLeaderLine.BreakInfos[0].SegmentIndex;
						cadMLeaderLine.BreakStartPoint = cadMLeaderLine.BreakInfos[0].Breaks[0].StartPoint;
						cadMLeaderLine.BreakEndPoint = cadMLeaderLine.BreakInfos[0].Breaks[0].EndPoint;
					}
					// Lines are appended in file order. LeaderLine is set to the first line each
					// time, so it never moves after the first line is added.
					cadMLeaderNode.GetLeaderLines().Add(cadMLeaderLine);
					cadMLeaderNode.LeaderLine = cadMLeaderNode.GetLeaderLines()[0];
					// Steps past the closing 305 so the while test sees either another 304 or
					// whatever follows the lines.
					EntityCodeValue = OwnerLink.ReadNextCodeValue();
				}
				// After its lines, a node may carry one 271 value. A 303 pair after it is skipped
				// so that the outer test can see the next 302.
				if (EntityCodeValue.Attribute == CadEntityAttribute.Cad271)
				{
					cadMLeaderNode.Attribute271 = EntityCodeValue.GetShortValue();
					EntityCodeValue = OwnerLink.ReadNextCodeValue();
				}
				if (EntityCodeValue.Attribute == CadEntityAttribute.Cad303)
				{
					EntityCodeValue = OwnerLink.ReadNextCodeValue();
				}
			}
			// Reads the trailing context pairs up to 301 and stores only 272 and 273. Unlike the
			// earlier loops, this one handles the current pair before reading the next, and the
			// 301 pair itself is left unconsumed.
			while (EntityCodeValue.Attribute != CadEntityAttribute.Cad301 && EntityCodeValue.Code != 0 && EntityCodeValue.Code < 1000)
			{
				switch (EntityCodeValue.Attribute)
				{
				case CadEntityAttribute.Cad272:
					leader.ContextData.Attribute272 = EntityCodeValue.GetShortValue();
					break;
				case CadEntityAttribute.Cad273:
					leader.ContextData.Attribute273 = EntityCodeValue.GetShortValue();
					break;
				}
				EntityCodeValue = OwnerLink.ReadNextCodeValue();
			}
		}
		// Block data is read only in the subclass matched here, and only when the current pair is
		// code 330. The new CadMLeaderBlock reads its own pairs from OwnerLink, and whatever
		// ReadEntityData returns becomes pendingCodeValue.
		if (CurrentSubclassName == ResourceStrings2.GetString(-923318894) && EntityCodeValue.Attribute == CadEntityAttribute.Cad330)
		{
			CadMLeaderBlock cadMLeaderBlock = new CadMLeaderBlock();
			pendingCodeValue = cadMLeaderBlock.ReadEntityData(EntityCodeValue, OwnerLink);
			leader.Blocks.Add(cadMLeaderBlock);
		}
	}

	public override void Visit(DetailViewStyle style)
	{
		// The style reads its own data only under the matching block name and not on a code 100
		// pair. Otherwise the pair is left untouched and pendingCodeValue is not changed.
		if (GetCurrentBlockName() == ResourceStrings2.GetString(-923312650) && EntityCodeValue.Attribute != CadEntityAttribute.Cad100)
		{
			pendingCodeValue = style.ReadEntityData(EntityCodeValue, OwnerLink);
		}
	}

	public override void VisitBlockPointParameter(CadBlockPointParameter a)
	{
		// ReadDbEvalExprParameter runs for every pair, including a code 100 pair, before the early
		// return.
		ReadDbEvalExprParameter(a);
		if (EntityCodeValue.Attribute == CadEntityAttribute.Cad100)
		{
			return;
		}
		// The factory picks the parameter type from the attribute, and Init loads the current pair
		// into it. If the block name matches none of the branches, the parameter is created but
		// not stored.
		CadParameter cadParameter = CadParameterFactory.CreateParameter(EntityCodeValue.Attribute);
		cadParameter.Init(EntityCodeValue);
		string blockName = GetCurrentBlockName();
		// The same string key sends parameters to BlockParameterList here and in the base point
		// and visibility visitors. The next key does the same for Block1PtParameterList.
		if (blockName == ResourceStrings2.GetString(-923313818))
		{
			a.BlockParameterList.Add(cadParameter);
		}
		else if (blockName == ResourceStrings2.GetString(-923313795))
		{
			a.Block1PtParameterList.Add(cadParameter);
		}
		else if (blockName == ResourceStrings2.GetString(-923313239))
		{
			a.BlockPointParameterList.Add(cadParameter);
		}
	}

	public override void VisitBlockAligmentGrip(CadBlockAligmentGrip a)
	{
		ReadDbEvalExprParameter(a);
		// Code 100 pairs create nothing. All other pairs are stored only under the single block
		// name checked below.
		if (EntityCodeValue.Attribute != CadEntityAttribute.Cad100)
		{
			CadParameter cadParameter = CadParameterFactory.CreateParameter(EntityCodeValue.Attribute);
			cadParameter.Init(EntityCodeValue);
			if (GetCurrentBlockName() == ResourceStrings2.GetString(-923313425))
			{
				a.BlockAligmentGripParameterList.Add(cadParameter);
			}
		}
	}

	public override void VisitBlockAligmentParameter(CadBlockAligmentParameter a)
	{
		ReadDbEvalExprParameter(a);
		if (EntityCodeValue.Attribute != CadEntityAttribute.Cad100)
		{
			CadParameter cadParameter = CadParameterFactory.CreateParameter(EntityCodeValue.Attribute);
			cadParameter.Init(EntityCodeValue);
			string blockName = GetCurrentBlockName();
			// This key is the same one the rotation visitor uses for Block2PtParameterList, so
			// both parameter kinds fill that list under the same block name.
			if (blockName == ResourceStrings2.GetString(-923313839))
			{
				a.Block2PtParameterList.Add(cadParameter);
			}
			else if (blockName == ResourceStrings2.GetString(-923313470))
			{
				a.BlockAligmentParameterList.Add(cadParameter);
			}
		}
	}

	public override void VisitBlockRotationParameter(CadBlockRotationParameter a)
	{
		ReadDbEvalExprParameter(a);
		if (EntityCodeValue.Attribute == CadEntityAttribute.Cad100)
		{
			return;
		}
		CadParameter cadParameter = CadParameterFactory.CreateParameter(EntityCodeValue.Attribute);
		cadParameter.Init(EntityCodeValue);
		string blockName = GetCurrentBlockName();
		if (blockName == ResourceStrings2.GetString(-923313839))
		{
			a.Block2PtParameterList.Add(cadParameter);
		}
		else if (blockName == ResourceStrings2.GetString(-923313361))
		{
			// Under the rotation block name, parameters of type 305 or 306 are created but left
			// out of BlockRotationParameterList. Every other type is kept.
			if (cadParameter.Type != CadEntityAttribute.Cad305 && cadParameter.Type != CadEntityAttribute.Cad306)
			{
				a.BlockRotationParameterList.Add(cadParameter);
			}
		}
	}

	public override void VisitBlockBasePointParameter(CadBlockBasePointParameter a)
	{
		ReadDbEvalExprParameter(a);
		if (EntityCodeValue.Attribute == CadEntityAttribute.Cad100)
		{
			return;
		}
		CadParameter cadParameter = CadParameterFactory.CreateParameter(EntityCodeValue.Attribute);
		cadParameter.Init(EntityCodeValue);
		string blockName = GetCurrentBlockName();
		// The base point visitor checks only the first two keys used by the point visitor and has
		// no list of its own.
		if (blockName == ResourceStrings2.GetString(-923313818))
		{
			a.BlockParameterList.Add(cadParameter);
		}
		else if (blockName == ResourceStrings2.GetString(-923313795))
		{
			a.Block1PtParameterList.Add(cadParameter);
		}
	}

	public override void VisitBlockVisibilityParameter(CadBlockVisibilityParameter a)
	{
		ReadDbEvalExprParameter(a);
		if (EntityCodeValue.Attribute == CadEntityAttribute.Cad100)
		{
			return;
		}
		CadParameter cadParameter = CadParameterFactory.CreateParameter(EntityCodeValue.Attribute);
		cadParameter.Init(EntityCodeValue);
		string blockName = GetCurrentBlockName();
		if (blockName == ResourceStrings2.GetString(-923313818))
		{
			a.BlockParameterList.Add(cadParameter);
		}
		else if (blockName == ResourceStrings2.GetString(-923313795))
		{
			a.Block1PtParameterList.Add(cadParameter);
		}
		else if (blockName == ResourceStrings2.GetString(-923312936))
		{
			a.BlockVisibilityParameterList.Add(cadParameter);
		}
	}
}
