/*
 * Holds a minimum and maximum for marking a field's allowed range.
 */
using System;

public class MinMaxRangeAttribute : Attribute {
    public float Min { get; private set; }
    public float Max { get; private set; }

    public MinMaxRangeAttribute(float min, float max){
        Min = min;
        Max = max;
    }
}
