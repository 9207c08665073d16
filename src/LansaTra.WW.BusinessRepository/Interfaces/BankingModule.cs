/*
 * The field ids of the A/P payment batch view (AP0030) that the audit report reads, as in APBTA.
 */
using LansaTra.AccpacAPI;

namespace LansaTra.WW.Interfaces.BankingModule
{
    public enum APBTAFIELDS
    {
        nBATCHNBR = APBTA.IDX_CNTBTCH,
        tDATE = APBTA.IDX_DATEBTCH,
        tDESCRIPTN = APBTA.IDX_BATCHDESC,
        nBATCHTYPE = APBTA.IDX_BATCHTYPE,
        nBATCHSTAT = APBTA.IDX_BATCHSTAT,
        sBANKCODE = APBTA.IDX_IDBANK,
        sCURRCODE = APBTA.IDX_CODECURN
    }
}
