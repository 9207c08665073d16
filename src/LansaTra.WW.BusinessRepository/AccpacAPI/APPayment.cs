using System;
using System.Collections.Generic;

namespace LansaTra.AccpacAPI
{
    /// <summary>
    /// Defines the Accpac-AP Batch - Payments object
    /// </summary>
    internal class APPayment
    {
        private bool NeedAPTCT; //Use the AP0069 view in addition to the other views

        /// <summary>
        /// Dictionary of all view handles necessary for Add
        /// </summary>
        public Dictionary<string, AccpacCOMAPI.AccpacView> ViewHandles = new Dictionary<string, AccpacCOMAPI.AccpacView>();

        /// <summary>
        /// Link to Accpac system
        /// </summary>
        public AccpacLink Link { get; private set; }

        /// <summary>
        /// Error message if open was unsuccessful
        /// </summary>
        public string LastOpenError { get; private set; }

        /// <summary>
        /// Destructor
        /// </summary>
        ~APPayment()
        {
            Close();
        }

        /// <summary>
        /// Opens APPayment object
        /// </summary>
        /// <param name="link">Link to Accpac system</param>
        /// <returns>True if open was successful, false otherwise</returns>
        public bool Open(AccpacLink link)
        {
            Link = link;

            try
            {
                //Check if AP module is installed and activated
                if (!link.IsAppInstalled("AP", string.Empty))
                {
                    LastOpenError = "Internal error.  APPayment views already open.";
                    return false;
                }

                //Open the necessary views
                ViewOpen(APBTA.ROTOID);
                ViewOpen("AP0031  ");
                ViewOpen("AP0033  ");
                ViewOpen("AP0032  ");
                ViewOpen(APTCC.ROTOID);
                ViewOpen("AP0406  ");
                ViewOpen("AP0034  ");

                //Determine if the AP0031 view is composite with the AP0069 view
                NeedAPTCT = IsComposite(ViewHandles["AP0031  "], "AP0069");
                if (NeedAPTCT)
                {
                    ViewOpen("AP0069");
                }

                //Compose the views together using Accpac API
                Compose();
                LastOpenError = string.Empty;
                return true;
            }
            catch (Exception e)
            {
                Close();
                LastOpenError = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Closes APPayment object
        /// </summary>
        public void Close()
        {
            //Close all view handles
            foreach (string sRotoId in ViewHandles.Keys)
            {
                if (ViewHandles[sRotoId] != null)
                {
                    ViewHandles[sRotoId].Close();
                }
            }
            ViewHandles.Clear();
        }

        /// <summary>
        /// Compose all views together
        /// </summary>
        private void Compose()
        {
            AccpacCOMAPI.AccpacView viewTopLevel = ViewHandles[APBTA.ROTOID];
            object vObj = ViewHandles["AP0031  "];
            viewTopLevel.Compose(ref vObj); //First level: APBTA

            if (NeedAPTCT)
            {
                AccpacCOMAPI.AccpacView viewPayment = ViewHandles["AP0031  "];
                vObj = new AccpacCOMAPI.AccpacView[] {
                    ViewHandles[APBTA.ROTOID],
                    ViewHandles["AP0032  "],
                    ViewHandles["AP0033  "],
                    ViewHandles["AP0406  "],
                    ViewHandles[APTCC.ROTOID],
                    ViewHandles["AP0069"]
                };
                viewPayment.Compose(ref vObj); //Second level: AP0031

                AccpacCOMAPI.AccpacView viewPaymentT = ViewHandles["AP0069"];
                vObj = ViewHandles["AP0031  "];
                viewPaymentT.Compose(ref vObj); //Third level: AP0069
            }
            else
            {
                AccpacCOMAPI.AccpacView viewPayment = ViewHandles["AP0031  "];
                vObj = new AccpacCOMAPI.AccpacView[] {
                    ViewHandles[APBTA.ROTOID],
                    ViewHandles["AP0032  "],
                    ViewHandles["AP0033  "],
                    ViewHandles["AP0406  "],
                    ViewHandles[APTCC.ROTOID],
                };
                viewPayment.Compose(ref vObj); //Second level: AP0031
            }

            AccpacCOMAPI.AccpacView viewInvoiceApplied = ViewHandles["AP0033  "];
            vObj = new AccpacCOMAPI.AccpacView[] {
                ViewHandles["AP0031  "],
                ViewHandles["AP0034  "],
            };
            viewInvoiceApplied.Compose(ref vObj); //Third level: AP0033

            AccpacCOMAPI.AccpacView viewPaymentTypeDate = ViewHandles["AP0032  "];
            vObj = ViewHandles["AP0031  "];
            viewPaymentTypeDate.Compose(ref vObj); //Third level: AP0032

            AccpacCOMAPI.AccpacView viewCheque = ViewHandles[APTCC.ROTOID];
            vObj = ViewHandles["AP0031  "];
            viewCheque.Compose(ref vObj); //Third level: APTCC

            AccpacCOMAPI.AccpacView viewChequeHC = ViewHandles["AP0406  "];
            vObj = ViewHandles["AP0031  "];
            viewChequeHC.Compose(ref vObj); //Third level: AP0406

            AccpacCOMAPI.AccpacView viewInvoiceHeader = ViewHandles["AP0034  "];
            vObj = ViewHandles["AP0033  "];
            viewInvoiceHeader.Compose(ref vObj); //Fourth level: AP0034
        }

        /// <summary>
        /// Open a single view
        /// </summary>
        /// <param name="sRotoId">File name of the view to open</param>
        private void ViewOpen(string sRotoId)
        {
            AccpacCOMAPI.AccpacView view;
            Link.CompanyDbLink.OpenView(sRotoId, out view);
            ViewHandles.Add(sRotoId, view);
        }

        /// <summary>
        /// Determines whether the named view is among the composite names of a view
        /// </summary>
        /// <param name="view">The view whose composite names are checked</param>
        /// <param name="viewName">The name of the composite view to look for</param>
        /// <returns>True if the view is composite with the named view, false otherwise</returns>
        public bool IsComposite(AccpacCOMAPI.AccpacView view, string viewName)
        {
            AccpacCOMAPI.AccpacViewCompositeNames names = view.CompositeNames;
            if (null == names)
            {
                return false;
            }

            if (names.Count < 1)
            {
                return false;
            }

            for (int i = 0; i < names.Count; i++)
            {
                string sItem = names.Item(i).Trim();
                if (viewName.Equals(sItem))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
