/*
 * Holds a name and three field definitions in readonly fields set once in the constructor, plus a
 * lowercase copy of the name.
 */
using System;

public sealed class NamedColumnSet
{
    public readonly string Name;

    public readonly string LowerName;

    public readonly FieldDefinition Primary;

    public readonly FieldDefinition Secondary;

    public readonly FieldDefinition Tertiary;

    public NamedColumnSet(string name, FieldDefinition primary, FieldDefinition secondary, FieldDefinition tertiary)
    {
        Name = name;
        // ToLower follows the current culture and throws on a null name.
        LowerName = name.ToLower();
        Primary = primary;
        Secondary = secondary;
        Tertiary = tertiary;
    }
}
