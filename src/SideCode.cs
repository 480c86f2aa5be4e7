/// <summary>
/// Which side of the books a document list belongs to.
/// </summary>
internal enum SideCode
{
    Issued = 1,
    Received = 2,
    Advance = 3,
    Internal = 4
}
