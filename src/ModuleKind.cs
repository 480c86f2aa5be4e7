/// <summary>
/// Module of a found document, stored as int in the ModuleType of the uploaded rows.
/// </summary>
internal enum ModuleKind
{
    SalesInvoice = 1,
    SalesProforma = 2,
    SalesOrder = 3,
    PurchaseInvoice = 4,
    ReceivedProforma = 5,
    PaymentOrder = 6,
    PurchaseOrder = 7,
    Receipt = 8,
    Stocktaking = 9,
    Warranty = 10,
    Carrier = 11,
    Returns = 12,
    Supplier = 13,
    Surcharge = 14,
    Discount = 15,
    Payment = 16,
    Gift = 17,
    Export = 18
}
