/*
 * Asks each registered binding in array order to bind an element, and the first TryBind that
 * succeeds wins. If none succeeds, the result is whatever the last TryBind left in its out
 * argument.
 */
using System.Xml;

namespace ZenviNor.Internal
{
  internal static class ProviderRegistry
  {
    private static XmlBindingElement[] bindings = new XmlBindingElement[2]
    {
      (XmlBindingElement) new DeflateFilterNode(),
      (XmlBindingElement) new NamedIndexedItem()
    };

    internal static TreeNode8 Resolve(XmlElement element, TreeNode8 parent)
    {
      XmlBindingElement binding = (XmlBindingElement) null;
      foreach (XmlBindingElement candidate in ProviderRegistry.bindings)
      {
        if (candidate.TryBind(element, parent, out binding))
          break;
      }
      return binding;
    }
  }
}
