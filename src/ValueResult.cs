using System;

/// <summary>
/// The value that the engine gives back for ReadValue.
/// </summary>
public sealed class ValueResult
{
}
