/// <summary>
/// Represents any method that takes no arguments and returns no value.
/// </summary>
internal delegate void Callback();
