/*
 * Mutable event data that carries a name, an amount and a target through get/set pairs; until the
 * setters run, they stay at their defaults, such as a null name and a zero amount.
 */
using System;

internal sealed class ValueChangedEventArgs : EventArgs
{
    private string name;
    private double amount;
    private ValueTarget target;

    public ValueChangedEventArgs()
    {
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string name)
    {
        this.name = name;
    }

    public double GetAmount()
    {
        return this.amount;
    }

    public void SetAmount(double amount)
    {
        this.amount = amount;
    }

    public ValueTarget GetTarget()
    {
        return this.target;
    }

    public void SetTarget(ValueTarget target)
    {
        this.target = target;
    }
}
