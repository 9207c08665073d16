/*
 * Lists the payment kinds stored in RMITTYPE; the values skip 3, and PaymentEntry casts the raw
 * column into this type.
 */
using Sage.CA.SBS.ERP.Sage300.Common.Models;
using LansaTra.WW.Resources;

namespace LansaTra.WW.Models.Enums
{
    public enum APPaymentRemitType
    {
        [EnumValue("RemitType_Payment", typeof(SharedResx))]
        Payment = 1,

        [EnumValue("RemitType_Prepayment", typeof(SharedResx))]
        Prepayment = 2,

        [EnumValue("RemitType_MiscPayment", typeof(SharedResx))]
        MiscPayment = 4
    }
}
