/// <summary>
/// Screen fitting modes and the scale-factor options that go with them.
/// </summary>
public enum Fit
{
    DontFit,
    Height,
    Width,
    Full
}

public enum SizeFactor
{
    One,
    MaxFactor,
    MinFactor,
    TwoFactor,
    HeightFactor,
    WidthFactor,
    MirrorTwoFactor,
    OnlyWidhtFactor,
    OnlyHeightFactor
}
