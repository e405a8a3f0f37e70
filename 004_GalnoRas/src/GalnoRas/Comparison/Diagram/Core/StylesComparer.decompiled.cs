/*
 * Lists the style differences between two matched comparison nodes as records of property name,
 * old value and new value. The public entry point wraps the work, logging any failure and
 * rethrowing it as StyleComparisonException. The source node's kind (text, drawing shape or
 * connector) decides which style is read, and the target node is cast to that same kind. Styles
 * are compared property by property through reflection. For shapes, group info is compared
 * separately first, and a change there lets small pin moves in the transform be left out.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using GalnoRas.Comparison.Result;

namespace GalnoRas.Comparison.Diagram.Core
{
	internal static class StylesComparer
	{
		public static StyleChangeInfo[] CompareStyles(IComparisonNode2 source, IComparisonNode2 target)
		{
			try
			{
				return CompareStylesWithExceptions(source, target);
			}
			catch (Exception ex)
			{
				// Every failure ends here, including an InvalidCastException when the target node
				// is not the same kind as the source. The message and exception are logged, and
				// callers receive a new StyleComparisonException without them.
				string message = "Fatal error in Styles Comparer" + ex.Message;
				LoggerHub.LogError(message, ex);
				throw new StyleComparisonException();
			}
		}

		/// <summary>
		/// The three type checks are independent, so a node matching more than one kind adds
		/// changes from each into the same list, in the order text, shape, connector.
		/// </summary>
		public static StyleChangeInfo[] CompareStylesWithExceptions(IComparisonNode2 sourceNode, IComparisonNode2 targetNode)
		{
			ComparisonStyle2 target;
			List<StyleChangeInfo> list = new List<StyleChangeInfo>();
			ITextNode textNode = sourceNode as ITextNode;
			if (textNode != null)
			{
				IStyledText textStyle = textNode.Style;
				target = ((ITextNode)targetNode).Style;
				StyleFieldsComparer(textStyle, target, list);
			}
			IDrawingShape shape = sourceNode as IDrawingShape;
			if (shape != null)
			{
				ShapeGroupInfo groupInfo = shape.Style.GroupInfo;
				ShapeGroupInfo groupInfo2 = ((IDrawingShape)targetNode).Style.GroupInfo;
				// Group info is compared first because its result decides whether transform
				// differences that stay within the pin tolerance are dropped below.
				bool ignoreCoord = GroupComparerForShape(groupInfo, groupInfo2, list);
				ShapeStyle2 style = shape.Style;
				target = ((IDrawingShape)targetNode).Style;
				StyleFieldsComparer(style, target, list, ignoreCoord);
			}
			ComparisonNodeBase connector = sourceNode as ComparisonNodeBase;
			if (connector != null)
			{
				ConnectorStyle style2 = connector.Style;
				target = ((ComparisonNodeBase)targetNode).Style;
				StyleFieldsComparer(style2, target, list);
			}
			return list.ToArray();
		}

		/// <summary>
		/// Returns true when the groups differ, meaning both are present but unequal or only one is
		/// present. Both null, or both equal, returns false and records nothing.
		/// </summary>
		private static bool GroupComparerForShape(ShapeGroupInfo sourceGroup, ShapeGroupInfo targetGroup, List<StyleChangeInfo> styleChanges)
		{
			if (sourceGroup != null && targetGroup != null)
			{
				if (sourceGroup.Equals(targetGroup))
				{
					return false;
				}
				CreateStyleChange("GroupInfo", sourceGroup, targetGroup, styleChanges);
				return true;
			}
			if (sourceGroup != null || targetGroup != null)
			{
				CreateStyleChange("GroupInfo", sourceGroup, targetGroup, styleChanges);
				return true;
			}
			return false;
		}

		private static void CreateStyleChange(string name, object sourceValue, object targetValue, ICollection<StyleChangeInfo> styleChanges)
		{
			StyleChangeInfo item = new StyleChangeInfo
			{
				PropertyName = name,
				OldValue = sourceValue,
				NewValue = targetValue
			};
			styleChanges.Add(item);
		}

		private static void StyleFieldsComparer(ComparisonStyle2 source, ComparisonStyle2 target, List<StyleChangeInfo> styleChanges, bool ignoreCoord = false)
		{
			// If either style is null nothing is recorded, so a style that appears or disappears
			// produces no change here.
			if (!BoolArrays.AllTrue(new bool[2]
			{
				source != null,
				target != null
			}))
			{
				return;
			}
			// Properties come from the source's runtime type and their getters are invoked on the
			// target too, so the target must be an instance of that type. Otherwise Invoke throws,
			// and CompareStyles reports the failure.
			PropertyInfo[] properties = source.GetType().GetProperties();
			foreach (PropertyInfo property in properties)
			{
				object sourceValue = property.GetGetMethod().Invoke(source, new object[0]);
				object targetValue = property.GetGetMethod().Invoke(target, new object[0]);
				// A property is recorded when its values differ by object.Equals and it is not
				// GroupInfo, which is reported separately. It is also skipped in the XForm case
				// where group info changed and CompareWithError found no significant change.
				// Example: the group changed and the pins move from (100, 50) to (102, 51) with
				// everything else identical, so the change is dropped. A null XForm on one side is
				// dropped too in that case.
				if (BoolArrays.AllTrue(new bool[1] { !object.Equals(sourceValue, targetValue) }) && !BoolArrays.AllTrue(new bool[3]
				{
					property.Name.Equals("XForm"),
					ignoreCoord,
					!CompareWithError(sourceValue, targetValue)
				}) && !property.Name.Equals("GroupInfo"))
				{
					CreateStyleChange(property.Name, sourceValue, targetValue, styleChanges);
				}
			}
		}

		/// <summary>
		/// Returns true when the coordinate change is significant, and false when it can be ignored
		/// or when either value is not IShapeCoordinates. Each target pin must lie within 3 percent
		/// of the source pin's magnitude. For a source PinX of 100 the band is 97 to 103, and for a
		/// source pin of 0 only exactly 0 passes.
		/// </summary>
		private static bool CompareWithError(object sourceV, object targetV)
		{
			IShapeCoordinates source = sourceV as IShapeCoordinates;
			if (source == null)
			{
				return false;
			}
			IShapeCoordinates target = targetV as IShapeCoordinates;
			if (target == null)
			{
				return false;
			}
			double loc = source.PinX + Math.Abs(source.PinX) * 0.03;
			double locX = source.PinX - Math.Abs(source.PinX) * 0.03;
			double loc2 = source.PinY + Math.Abs(source.PinY) * 0.03;
			double locY = source.PinY - Math.Abs(source.PinY) * 0.03;
			if (BoolArrays.AllTrue(new bool[4]
			{
				locX <= target.PinX,
				target.PinX <= loc,
				locY <= target.PinY,
				target.PinY <= loc2
			}))
			{
				// Inside the band, every other property must match exactly by boxed object.Equals,
				// so a tiny Height difference counts as significant here even where
				// ValueHelpers2.AreNearlyEqual would accept it.
				PropertyInfo[] properties = source.GetType().GetProperties();
				foreach (PropertyInfo propertyInfo in properties)
				{
					object value = propertyInfo.GetGetMethod().Invoke(source, new object[0]);
					object value2 = propertyInfo.GetGetMethod().Invoke(target, new object[0]);
					if (BoolArrays.AllTrue(new bool[3]
					{
						!object.Equals(value, value2),
						!propertyInfo.Name.Equals("PinX"),
						!propertyInfo.Name.Equals("PinY")
					}))
					{
						return true;
					}
				}
			}
			else
			{
				// A pin outside the band is significant whatever the other properties hold.
				return true;
			}
			return false;
		}
	}
}
