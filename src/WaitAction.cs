/// <summary>
/// Parameterless delegate returning a bool.
/// </summary>
public delegate bool WaitAction();
