/*
 * Bundles an IndexSet2 table with a list of IndexTriple2 items, both created in the constructor
 * and handed out by reference for callers to modify.
 */
using System.Collections.Generic;

internal sealed class ObjectCollection3
{
  private IndexSet2 table;
  private List<IndexTriple2> items;

  public ObjectCollection3()
  {
    this.table = new IndexSet2();
    this.items = new List<IndexTriple2>();
  }

  public IndexSet2 GetTable() => this.table;

  public List<IndexTriple2> GetItems() => this.items;
}
