/*
 * Stores a named span with an offset, length, size, count and depth, two display parts, a set of
 * allowed values, and item and child lists. Absorb merges two spans by joining names, adding
 * offsets and taking over the other span's children. Count and depth start at 0 because the
 * constructor never sets them.
 */
using System;
using System.Collections.Generic;

namespace ZenbeMex
{
    internal sealed class TextSpan
    {
        /// <summary>
        /// Items and an empty children list are created here, so neither getter returns null for a
        /// new span. The allowedValues list is kept as passed, so HasAllowedValue throws if it was
        /// null.
        /// </summary>
        internal TextSpan(String name, int offset, String firstPart, String secondPart, List<String> allowedValues, int length, int size)
        {
            this.SetName(name);
            this.SetOffset(offset);
            this.firstPart = firstPart;
            this.secondPart = secondPart;
            this.allowedValues = allowedValues;
            this.SetLength(length);
            this.SetSize(size);
            this.items = new List<String>();
            this.SetChildren(new List<String>());
        }

        internal void Absorb(TextSpan other)
        {
            // A span "ab" at offset 4 absorbing "c" at offset 3 becomes "abc" at offset 7. Its
            // length, size, count and depth stay unchanged.
            this.SetName(this.GetName() + other.GetName());
            this.SetOffset(this.GetOffset() + other.GetOffset());
            // The other span's list is shared by reference, so later changes through either span
            // show in both.
            this.SetChildren(other.GetChildren());
        }

        internal bool HasAllowedValue(String value)
        {
            return this.allowedValues.Contains(value);
        }

        internal List<String> GetItems()
        {
            // This returns the live list, and callers add to it directly.
            return this.items;
        }

        internal List<String> GetChildren()
        {
            return this.children;
        }

        private void SetChildren(List<String> value)
        {
            this.children = value;
        }

        internal String ToDisplayString()
        {
            return String.Format(StringTable2.Lookup(-2076252631), this.firstPart, this.secondPart);
        }

        internal String GetName()
        {
            return this.name;
        }

        internal void SetName(String value)
        {
            this.name = value;
        }

        internal int GetOffset()
        {
            return this.offset;
        }

        private void SetOffset(int value)
        {
            this.offset = value;
        }

        internal int GetLength()
        {
            return this.length;
        }

        internal void SetLength(int value)
        {
            this.length = value;
        }

        internal int GetCount()
        {
            return this.count;
        }

        internal void SetCount(int value)
        {
            this.count = value;
        }

        internal int GetDepth()
        {
            return this.depth;
        }

        internal void SetDepth(int value)
        {
            this.depth = value;
        }

        internal int GetSize()
        {
            return this.size;
        }

        internal void SetSize(int value)
        {
            this.size = value;
        }

        private readonly List<String> items;

        private List<String> children;

        private String name;

        private int offset;

        private int length;

        private int count;

        private int depth;

        private int size;

        private readonly String firstPart;

        private readonly String secondPart;

        private readonly List<String> allowedValues;
    }
}
