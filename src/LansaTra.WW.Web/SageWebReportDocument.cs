/*
 * Holds a Crystal ReportDocument together with the business entity session and the AccpacReport it
 * was produced with, and owns all three. Disposing the wrapper closes and disposes the Crystal
 * document, then disposes the report and the session, in that order.
 */
using ACCPAC.Advantage;
using CrystalDecisions.CrystalReports.Engine;
using Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Entity;
using System;
using System.Web;

namespace LansaTra.WW.Web
{
    public class SageWebReportDocument : IDisposable
    {
        public ReportDocument CrystalReportDocument { get; private set; }
        private IBusinessEntitySession Session { get; set; }
        private ACCPAC.Advantage.Report AccpacReport { get; set; }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="rp">crystal report document object</param>
        /// <param name="session">business entity session</param>
        /// <param name="accpacReport">Accpac report object</param>
        public SageWebReportDocument(
            ReportDocument rp,
            IBusinessEntitySession session,
            ACCPAC.Advantage.Report accpacReport)
        {
            this.CrystalReportDocument = rp;
            this.Session = session;
            this.AccpacReport = accpacReport;
           
        }

        #region IDisposable Support
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            // Because of the disposedValue flag, a second Dispose call does nothing, so nothing is
            // disposed twice.
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (this.CrystalReportDocument != null)
                    {
                        // Close runs before Dispose so the loaded report is shut before its
                        // resources are released.
                        this.CrystalReportDocument.Close();
                        this.CrystalReportDocument.Dispose();
                    }
                    this.AccpacReport.Dispose();
                    if(this.Session!=null)
                    this.Session.Dispose();
                }

                disposedValue = true;
            }
        }

         ~SageWebReportDocument()
        {
            // Do not change this code. Put clean-up code in Dispose(bool disposing) above.
            Dispose(false);
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
         {
        // Do not change this code. Put clean-up code in Dispose(bool disposing) above.
            Dispose(true);
            // After an explicit dispose, the finalizer is skipped. The finalizer path, with
            // disposing false, would only set the flag anyway.
            System.GC.SuppressFinalize(this);
         }
        #endregion

    }
}
