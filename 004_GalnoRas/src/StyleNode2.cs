/*
 * Comparison container holding a list of styled rules and a list of selector strings; it finds a
 * rule by name, lists child containers, reloads style properties and builds stylesheet text.
 */
using System.Collections.Generic;

internal interface StyleNode2 : IComparisonContainer, IComparisonNode, System.Collections.IEnumerable, IIdentifiable
{
	List<IStyledNode> Rules();

	void SetRules(List<IStyledNode> value);

	List<string> Selectors();

	void SetSelectors(List<string> value);

	IStyledNode FindRule(string name);

	List<IComparisonContainer> GetChildren();

	void ReloadStyleProperties();

	string BuildStylesheetText();
}
