/*
 * Holds one item's identifiers, order, name, opening and closing notes and two decimal amounts,
 * with no logic of its own.
 */
using System;

sealed class PaymentItem
{
    public Int32 ID { get; set; }
    public Int32 Poradi { get; set; }
    public Int32 TypSestavyID { get; set; }
    public String Nazev { get; set; }
    public String PoznamkaNaZacatku { get; set; }
    public String PoznamkaNaKonci { get; set; }
    public Decimal ZbyvaUhraditCelkem_DM { get; set; }
    public Decimal NejvyssiCastkaZbyvaUhraditCelkem_DM { get; set; }
}
