/*
 * Keeps a named integer counter whose name is fixed at construction while its count can be reset
 * or incremented. Cloning through ICloneable or CloneCounter returns a new, independent entry with
 * the same name and current count.
 */
using System;

internal sealed class ItemEntry2 : ICloneable
{
    private readonly string name;

    private int count;

    internal ItemEntry2(string name, int count) {
        this.name = name;
		this.count = count;
	}

	public string GetName() {
		return this.name;
	}

	public int GetCount() {
		return this.count;
	}

	object ICloneable.Clone() {
		return this.CloneCounter();
	}

	internal void Reset() {
		this.Reset(0);
	}

	internal void Reset(int value) {
		this.count = value;
	}

	internal void Increment() {
		this.Increment(1);
	}

	internal void Increment(int step) {
		this.count += step;
	}

	internal ItemEntry2 CloneCounter() {
		return new ItemEntry2(this.name, this.count);
	}
}
