/*
 * Int-keyed accessor like IItemAccessor, with extra overloads that take a RevisionsView for item,
 * original and set access.
 */
using ZenbeMex;

internal interface IRevisionAccessor
{
  object GetItem(int key);

  object GetItem(int key, RevisionsView view);

  object GetOriginal(int key);

  object GetDefault(int key);

  object GetOriginal(int key, RevisionsView view);

  void SetItem(int key, object value);

  void SetItem(int key, object value, RevisionsView view);

  void Clear();
}
