/*
 * Carries a lower and an upper bound as immutable event data, both set once in the constructor.
 */
using System;
public sealed class RangeChangedEventArgs : EventArgs
{
    private readonly double lower;
    private readonly double upper;

    public RangeChangedEventArgs(double lower, double upper)
    {
        this.lower = lower;
        this.upper = upper;
    }

    public double GetLower()
    {
        return this.lower;
    }

    public double GetUpper()
    {
        return this.upper;
    }
}
