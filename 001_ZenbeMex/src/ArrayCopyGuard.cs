/*
 * Checks the target of a copy into a plain Array, then copies a generic collection into it by the
 * first route the runtime types allow. ValidateCopyArgs runs first, so every route gets a
 * one-dimensional, zero-based array with room for all items.
 */
using System;
using System.Collections.Generic;

internal static class ArrayCopyGuard {
    internal static void ValidateCopyArgs(int count, Array array, int index) {
        if ((array == null)) {
            throw new ArgumentNullException(StringTable.cgza(1246194889));
        }
        if ((array.Rank != 1)) {
            throw new ArgumentException((ResourceHelper.GetText1246181870()), StringTable.cgza(1246194886));
        }
        if ((array.GetLowerBound(0) != 0)) {
            throw new ArgumentException((ResourceHelper.GetText1246181827()), StringTable.cgza(1246194867));
        }
        if (((index < 0) 
                    || (index > array.Length))) {
            throw new ArgumentOutOfRangeException(StringTable.cgza(1246194856));
        }
        // Room check: with Length 10 and index 7 only 3 slots remain, so a count of 4 fails here.
        if ((((array.Length - index) 
                    < count))) {
            throw new ArgumentException((ResourceHelper.GetText1246181901()));
        }
    }

    internal static void CopyCollectionTo<T>(ICollection<T> collection, Array array, int index) {
        ValidateCopyArgs(collection.Count, array, index);
        // If the collection also implements the non-generic ICollection, its own CopyTo does the
        // work.
        System.Collections.ICollection um = collection as System.Collections.ICollection;
        if ((um != null)) {
            um.CopyTo(array, index);
        }
        else {
            T[] arr = (array as T[]);
            if ((arr != null)) {
                collection.CopyTo(arr, index);
            }
            else {
                // Last route: an object[] receives the items one by one. A store that the array's
                // real element type refuses throws ArrayTypeMismatchException, which is rethrown
                // as ArgumentException.
                object[] objects = (array as object[]);
                if ((objects == null)) {
                    throw new ArgumentException((ResourceHelper.GetText1246181807()), StringTable.cgza(1246194853));
                }
                try {
                    foreach (T item in collection) {
                        objects[index++] = item;
                    }
                }
                catch (ArrayTypeMismatchException) {
                    throw new ArgumentException((ResourceHelper.GetText1246181807()), StringTable.cgza(1246194834));
                }
            }
        }
    }
}
