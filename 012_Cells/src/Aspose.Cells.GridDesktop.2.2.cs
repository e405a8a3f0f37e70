/*
 * Renders a tree of PolicyNode objects into one semicolon-separated string. Children are looked up
 * by key in a shared Hashtable and rendered recursively. Each child's Kind puts its output in one
 * of three parts, which are then joined in a fixed order. The node's own Text comes last, or '@'
 * if the children's weight reaches 3. The result replaces Text and Children is cleared, so later
 * calls return the stored string.
 */
using System.Collections;
using System.Text;

internal sealed class PolicyNode
{
	internal string Text;

	internal string Alias;

	internal ArrayList Children;

	internal PolicyNode(string text, string alias, ArrayList children)
	{
		Text = text;
		Alias = alias;
		Children = children;
	}

	internal string Render(Hashtable nodes)
	{
		// Weight of the rendered children. The second kind adds 2 and the other kinds add 1, so
		// for example a second-kind child plus a third-kind child gives 3, and '@' is written
		// instead of Text.
		int num = 0;
		if (Children != null && Children.Count != 0)
		{
			// The first two kinds share this part, so a later matching child overwrites an earlier
			// one; the same holds for text2 and text3.
			string text = null;
			string text2 = null;
			string text3 = null;
			for (int i = 0; i < Children.Count; i++)
			{
				PolicyChild child = (PolicyChild)Children[i];
				if (child.Kind.Equals(StringPool.Lookup(-187953944)))
				{
					// A key missing from the table yields null, so that child is skipped and adds
					// no weight.
					PolicyNode node = (PolicyNode)nodes[child.Key];
					if (node != null)
					{
						text = node.Render(nodes);
						num++;
					}
				}
				else if (child.Kind.Equals(StringPool.Lookup(-187954151)))
				{
					PolicyNode node2 = (PolicyNode)nodes[child.Key];
					if (node2 != null)
					{
						text = node2.Render(nodes);
						num += 2;
					}
				}
				else if (child.Kind.Equals(StringPool.Lookup(-187953928)))
				{
					PolicyNode node3 = (PolicyNode)nodes[child.Key];
					if (node3 != null)
					{
						text2 = node3.Render(nodes);
						num++;
					}
				}
				else if (child.Kind.Equals(StringPool.Lookup(-187953976)))
				{
					PolicyNode node4 = (PolicyNode)nodes[child.Key];
					if (node4 != null)
					{
						text3 = node4.Render(nodes);
						num++;
					}
				}
			}
			StringBuilder stringBuilder = new StringBuilder();
			bool flag = false;
			if (text != null)
			{
				stringBuilder.Append(text);
				flag = true;
			}
			if (text2 != null)
			{
				if (flag)
				{
					stringBuilder.Append(';');
				}
				else
				{
					flag = true;
				}
				stringBuilder.Append(text2);
			}
			if (text3 != null)
			{
				if (flag)
				{
					stringBuilder.Append(';');
				}
				else
				{
					flag = true;
				}
				stringBuilder.Append(text3);
			}
			// Example: text "A", text3 "C" and weight 2 give "A;C;" followed by Text.
			if (flag)
			{
				stringBuilder.Append(';');
			}
			if (num < 3)
			{
				stringBuilder.Append(Text);
			}
			else
			{
				stringBuilder.Append('@');
			}
			// Clearing Children makes any later call skip the loop and return this stored string.
			Text = stringBuilder.ToString();
			Children = null;
			return Text;
		}
		return Text;
	}
}
