/*
 * Creates an advancing iterator for an item owner, starting from an Int32 start position.
 */
using System;

internal interface IIteratorFactory {
    IAdvancingIterator CreateIterator(ItemOwner owner, Int32 start);
}
