/// <summary>
/// Rounding precision where each value is the count of decimal digits kept: 0 rounds to whole
/// numbers and -1 turns rounding off.
/// </summary>
public enum RoundFloatEnum
{
    DontRoundFloat = -1,
    RoundToInteger = 0,
    RoundTo1DiginAfterPoint = 1,
    RoundTo2DiginAfterPoint = 2,
    RoundTo3DiginAfterPoint = 3,
    RoundTo4DiginAfterPoint = 4
}
