/*
 * Base for evaluators that build a node from related items, a build context and an observer point.
 */
using ZenviNor.FileFormats;

internal abstract class ObserverEvaluator {

	internal abstract NodeBase5 Evaluate(IRelatedItems items, BuildContext context, ObserverPoint observer);
}
