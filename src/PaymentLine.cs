/// <summary>
/// One amount of a period: its value, name, category and the slot index it was read from.
/// </summary>
internal sealed class PaymentLine
{
    public readonly decimal Amount;
    public readonly string Name;
    public readonly ItemCategory Category;
    public readonly int Index;

    public PaymentLine(decimal amount, string name, ItemCategory category, int index)
    {
        Amount = amount;
        Name = name;
        Category = category;
        Index = index;
    }
}
