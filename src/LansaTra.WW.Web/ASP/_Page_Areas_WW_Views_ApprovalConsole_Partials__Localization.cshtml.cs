#pragma warning disable 1591

namespace ASP {
    #line 1 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
    using System;
    
    #line default
    #line hidden
    
    #line 2 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
    
    #line default
    #line hidden
    
    #line 3 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
    
    #line default
    #line hidden
    
    #line 4 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
    
    #line default
    #line hidden
    
    #line 5 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
    
    #line default
    #line hidden
    
    #line 6 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
    using System.Web;
    
    #line default
    #line hidden
    
    #line 8 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
    using System.Web.Routing;
    
    #line default
    #line hidden
    using SR = Sage.CA.SBS.ERP.Sage300.Common.Resources;
    using SRR = LansaTra.WW.Resources;
    
    #line 10 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
    
    #line default
    #line hidden
    
#line 1 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
    using System.Web.UI;
    
    #line default
    #line hidden
    
#line 2 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
    using System.Web.UI.WebControls;
    
    #line default
    #line hidden
    
#line 8 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
    using System.Web.Mvc;
    
    #line default
    #line hidden
    
#line 9 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
    using System.Web.Mvc.Ajax;
    
    #line default
    #line hidden
    
#line 10 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
    using System.Web.Mvc.Html;
    
    #line default
    #line hidden

    /// <summary>
    /// View page typed on System.Object; no member of this class touches Model, so any model,
    /// including null, renders the same output, and the only thing that varies between requests is
    /// the resource text for the current culture.
    /// </summary>
    public class _Page_Areas_WW_Views_ApprovalConsole_Partials__Localization_cshtml : System.Web.Mvc.WebViewPage<System.Object> {

        /// <summary>
        /// Empty parameterless constructor; the factory at the bottom relies on it being public and
        /// argument-free to create instances.
        /// </summary>
        public _Page_Areas_WW_Views_ApprovalConsole_Partials__Localization_cshtml() {
        }

        /// <summary>
        /// Exposes the request's HttpApplication through the page's Context; Execute does not use
        /// it, so the rendered output does not depend on this property.
        /// </summary>
        protected System.Web.HttpApplication ApplicationInstance {
            get {
                // Reads Context on every access, so it is only meaningful while a request context
                // is attached to the page.
                return ((System.Web.HttpApplication)(Context.ApplicationInstance));
            }
        }

        /// <summary>
        /// Writes the whole partial in one pass: each object property is produced by a literal that
        /// closes the previous value and opens the next key with a quote, then a Write of the
        /// resource value. Because every literal carries both the closing "'," of one entry and the
        /// opening of the next, inserting, removing or reordering a property means editing the
        /// neighbouring literals too, or the quotes and commas go out of step.
        /// </summary>
        public override void Execute() {
            // Each BeginContext/EndContext pair brackets one output piece with the same arguments:
            // view path, start position, length, and whether the piece is literal text (true) or
            // an expression (false). Here 30 and 4 cover the four characters of "\r\n\r\n";
            // positions 34 to 234 produce no output, so the next span starts at 235.
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 30, 4, true);
            WriteLiteral("\r\n\r\n");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 30, 4, true);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 235, 9, true);
            // Nine characters, matching the length 9 in its context pair; the next span starts at
            // 235 + 9 = 244, so literal spans follow each other with no gap.
            WriteLiteral("\r\n<script");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 235, 9, true);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 244, 23, true);
            WriteLiteral(" type=\"text/javascript\"");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 244, 23, true);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 267, 71, true);
            // Opens the script element and the object literal, and leaves an open single quote so
            // the next Write lands inside the SaveUserPreferences string; 267 + 71 = 338 is where
            // this span ends.
            WriteLiteral(">\r\n    var approvalConsoleResources = {\r\n        SaveUserPreferences: \'");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 267, 71, true);
            // Expression spans start one position after the preceding literal ends (338 is
            // skipped, 339 is used), and the following literal starts at 339 + 23 = 362; the same
            // one-position gap appears before every expression below.
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 339, 23, false);
#line 17 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
// Write on a WebViewPage HTML-encodes string values, so the resource text reaches the JavaScript
// string in its encoded form rather than raw; SR.CommonResx supplies the two settings labels, the
// rest come from SRR.
Write(SR.CommonResx.SaveSettings);

#line default
#line hidden
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 339, 23, false);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 362, 35, true);
            // Closes the SaveUserPreferences string, ends the property with a comma and opens
            // ClearUserPreferences; the client key names here need not match the resource property
            // names being written.
            WriteLiteral("\',\r\n        ClearUserPreferences: \'");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 362, 35, true);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 398, 29, false);
#line 18 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
Write(SR.CommonResx.ClearSavedSettings);

#line default
#line hidden
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 398, 29, false);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 427, 35, true);
            // The blank line only separates groups in the emitted script; from here the values are
            // field labels from SRR.SharedResx, which the shared resource class serves to other
            // screens as well.
            WriteLiteral("\',\r\n\r\n        AccountDescription: \'");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 427, 35, true);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 463, 29, false);
#line 20 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
// Each value is fetched from the resource class at render time, so the text follows whatever
// culture the request thread is using when Execute runs.
Write(SRR.SharedResx.AccountDescription);

#line default
#line hidden
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 463, 29, false);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 492, 21, true);
            WriteLiteral("\',\r\n        Amount: \'");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 492, 21, true);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 514, 17, false);
#line 21 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
Write(SRR.SharedResx.Amount);

#line default
#line hidden
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 514, 17, false);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 531, 23, true);
            WriteLiteral("\',\r\n        Approved: \'");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 531, 23, true);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 555, 19, false);
#line 22 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
Write(SRR.SharedResx.Approved);

#line default
#line hidden
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 555, 19, false);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 574, 20, true);
            WriteLiteral("\',\r\n        Batch: \'");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 574, 20, true);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 595, 16, false);
#line 23 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
Write(SRR.SharedResx.Batch);

#line default
#line hidden
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 595, 16, false);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 611, 22, true);
            WriteLiteral("\',\r\n        Comment: \'");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 611, 22, true);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 634, 18, false);
#line 24 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
Write(SRR.SharedResx.Comment);

#line default
#line hidden
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 634, 18, false);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 652, 19, true);
            WriteLiteral("\',\r\n        Date: \'");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 652, 19, true);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 672, 15, false);
#line 25 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
Write(SRR.SharedResx.Date);

#line default
#line hidden
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 672, 15, false);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 687, 26, true);
            WriteLiteral("\',\r\n        Description: \'");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 687, 26, true);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 714, 22, false);
#line 26 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
Write(SRR.SharedResx.Description);

#line default
#line hidden
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 714, 22, false);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 736, 31, true);
            // Positions keep chaining the same way: 736 + 31 = 767, the expression starts at 768
            // and 768 + 27 = 795 is where the next literal begins.
            WriteLiteral("\',\r\n        DistributionCode: \'");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 736, 31, true);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 768, 27, false);
#line 27 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
Write(SRR.SharedResx.DistributionCode);

#line default
#line hidden
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 768, 27, false);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 795, 29, true);
            WriteLiteral("\',\r\n        DocumentNumber: \'");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 795, 29, true);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 825, 25, false);
#line 28 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
Write(SRR.SharedResx.DocumentNumber);

#line default
#line hidden
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 825, 25, false);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 850, 27, true);
            WriteLiteral("\',\r\n        DocumentType: \'");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 850, 27, true);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 878, 23, false);
#line 29 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
Write(SRR.SharedResx.DocumentType);

#line default
#line hidden
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 878, 23, false);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 901, 24, true);
            WriteLiteral("\',\r\n        EnteredBy: \'");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 901, 24, true);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 926, 20, false);
#line 30 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
Write(SRR.SharedResx.EnteredBy);

#line default
#line hidden
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 926, 20, false);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 946, 20, true);
            WriteLiteral("\',\r\n        Entry: \'");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 946, 20, true);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 967, 16, false);
#line 31 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
Write(SRR.SharedResx.Entry);

#line default
#line hidden
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 967, 16, false);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 983, 24, true);
            WriteLiteral("\',\r\n        GLAccount: \'");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 983, 24, true);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1008, 20, false);
#line 32 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
Write(SRR.SharedResx.GLAccount);

#line default
#line hidden
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1008, 20, false);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1028, 32, true);
            // The client key Level_N_Approvers keeps the resource's own name, including its
            // underscores, so script code reads it under exactly that spelling.
            WriteLiteral("\',\r\n        Level_N_Approvers: \'");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1028, 32, true);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1061, 28, false);
#line 33 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
Write(SRR.SharedResx.Level_N_Approvers);

#line default
#line hidden
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1061, 28, false);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1089, 35, true);
            // The key emitted is NoDocumentManagement while the value comes from
            // Msg_NoDocumentManagement in the form-specific resource class; renaming one side does
            // not rename the other.
            WriteLiteral("\',\r\n        NoDocumentManagement: \'");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1089, 35, true);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1125, 44, false);
#line 34 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
// SRR.Forms.ApprovalConsoleResx holds the strings specific to this console, as opposed to the
// shared field labels around it.
Write(SRR.Forms.ApprovalConsoleResx.Msg_NoDocumentManagement);

#line default
#line hidden
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1125, 44, false);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1169, 28, true);
            WriteLiteral("\',\r\n        PaymentAmount: \'");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1169, 28, true);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1198, 24, false);
#line 35 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
Write(SRR.SharedResx.PaymentAmount);

#line default
#line hidden
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1198, 24, false);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1222, 26, true);
            WriteLiteral("\',\r\n        PaymentCode: \'");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1222, 26, true);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1249, 22, false);
#line 36 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
Write(SRR.SharedResx.PaymentCode);

#line default
#line hidden
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1249, 22, false);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1271, 37, true);
            WriteLiteral("\',\r\n        PaymentCodeDescription: \'");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1271, 37, true);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1309, 33, false);
#line 37 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
Write(SRR.SharedResx.PaymentCodeDescription);

#line default
#line hidden
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1309, 33, false);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1342, 23, true);
            WriteLiteral("\',\r\n        PONumber: \'");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1342, 23, true);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1366, 19, false);
#line 38 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
Write(SRR.SharedResx.PONumber);

#line default
#line hidden
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1366, 19, false);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1385, 24, true);
            WriteLiteral("\',\r\n        Reference: \'");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1385, 24, true);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1410, 20, false);
#line 39 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
Write(SRR.SharedResx.Reference);

#line default
#line hidden
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1410, 20, false);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1430, 26, true);
            // The next three entries, ReturnBatch, ReturnTheBatchTo and
            // ThePersonWhoSubmittedTheBatch, all come from the console's own resource class and
            // sit next to each other in the object.
            WriteLiteral("\',\r\n        ReturnBatch: \'");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1430, 26, true);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1457, 31, false);
#line 40 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
Write(SRR.Forms.ApprovalConsoleResx.ReturnBatch);

#line default
#line hidden
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1457, 31, false);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1488, 31, true);
            WriteLiteral("\',\r\n        ReturnTheBatchTo: \'");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1488, 31, true);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1520, 36, false);
#line 41 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
Write(SRR.Forms.ApprovalConsoleResx.ReturnTheBatchTo);

#line default
#line hidden
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1520, 36, false);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1556, 44, true);
            // The longest key here; its literal is 44 characters, running from 1556 to 1600, and
            // the value span starts at 1601 after the usual one-position gap.
            WriteLiteral("\',\r\n        ThePersonWhoSubmittedTheBatch: \'");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1556, 44, true);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1601, 49, false);
#line 42 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
Write(SRR.Forms.ApprovalConsoleResx.ThePersonWhoSubmittedTheBatch);

#line default
#line hidden
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1601, 49, false);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1650, 30, true);
            WriteLiteral("\',\r\n        TransactionType: \'");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1650, 30, true);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1681, 26, false);
#line 43 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
Write(SRR.SharedResx.TransactionType);

#line default
#line hidden
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1681, 26, false);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1707, 26, true);
            WriteLiteral("\',\r\n        VendorGroup: \'");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1707, 26, true);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1734, 22, false);
#line 44 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
Write(SRR.SharedResx.VendorGroup);

#line default
#line hidden
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1734, 22, false);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1756, 37, true);
            WriteLiteral("\',\r\n        VendorGroupDescription: \'");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1756, 37, true);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1794, 33, false);
#line 45 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
Write(SRR.SharedResx.VendorGroupDescription);

#line default
#line hidden
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1794, 33, false);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1827, 27, true);
            WriteLiteral("\',\r\n        VendorNumber: \'");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1827, 27, true);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1855, 23, false);
#line 46 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
Write(SRR.SharedResx.VendorNumber);

#line default
#line hidden
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1855, 23, false);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1878, 30, true);
            WriteLiteral("\',\r\n        VendorPayeeName: \'");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1878, 30, true);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1909, 26, false);
#line 47 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
Write(SRR.SharedResx.VendorPayeeName);

#line default
#line hidden
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1909, 26, false);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1935, 32, true);
            // A blank line opens the message group; Error_NoComment, Msg_ApproveBatch and
            // Msg_SaveChangesToBatch are written under the same names the resource class uses.
            WriteLiteral("\',\r\n\r\n        Error_NoComment: \'");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1935, 32, true);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1968, 35, false);
#line 49 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
Write(SRR.Forms.ApprovalConsoleResx.Error_NoComment);

#line default
#line hidden
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 1968, 35, false);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 2003, 31, true);
            WriteLiteral("\',\r\n        Msg_ApproveBatch: \'");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 2003, 31, true);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 2035, 36, false);
#line 50 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
// Written as plain encoded text; the script sees whatever the resource contains, including any
// formatting placeholders, unchanged apart from HTML encoding.
Write(SRR.Forms.ApprovalConsoleResx.Msg_ApproveBatch);

#line default
#line hidden
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 2035, 36, false);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 2071, 37, true);
            WriteLiteral("\',\r\n        Msg_SaveChangesToBatch: \'");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 2071, 37, true);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 2109, 42, false);
#line 51 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
Write(SRR.Forms.ApprovalConsoleResx.Msg_SaveChangesToBatch);

#line default
#line hidden
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 2109, 42, false);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 2151, 21, true);
            // Another blank line starts the bank group, whose three labels come from the shared
            // resource class.
            WriteLiteral("\',\r\n\r\n        Bank: \'");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 2151, 21, true);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 2173, 15, false);
#line 53 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
Write(SRR.SharedResx.Bank);

#line default
#line hidden
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 2173, 15, false);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 2188, 30, true);
            WriteLiteral("\',\r\n        BankDescription: \'");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 2188, 30, true);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 2219, 26, false);
#line 54 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
Write(SRR.SharedResx.BankDescription);

#line default
#line hidden
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 2219, 26, false);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 2245, 27, true);
            WriteLiteral("\',\r\n        BankCurrency: \'");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 2245, 27, true);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 2273, 23, false);
#line 55 "..\..\Areas\WW\Views\ApprovalConsole\Partials\_Localization.cshtml"
// BankCurrency is the last value written; the literal after it supplies its closing quote and
// comma.
Write(SRR.SharedResx.BankCurrency);

#line default
#line hidden
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 2273, 23, false);
            BeginContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 2296, 21, true);
            // Closes the final string, the object literal and the script element; nothing is
            // written after this, so any new property must be added before this literal and must
            // reuse its opening fragment.
            WriteLiteral("\',\r\n    };\r\n</script>");
            EndContext("~/Areas/WW/Views/ApprovalConsole/Partials/_Localization.cshtml", 2296, 21, true);
        }
    }
}
namespace __ASP {
    using System;
    
    /// <summary>
    /// Holds one static method that builds the page; the private constructor means no instance of
    /// the factory itself can be made outside this class.
    /// </summary>
    internal class FastObjectFactory_app_web__localization_cshtml_c95f3c84 {
        private FastObjectFactory_app_web__localization_cshtml_c95f3c84() {}
        /// <summary>
        /// Returns a new page object on every call, typed as object, using the page's public
        /// parameterless constructor; no page instance is cached or shared between calls.
        /// </summary>
        private static System.Object Create_ASP__Page_Areas_WW_Views_ApprovalConsole_Partials__Localization_cshtml() {
            return new ASP._Page_Areas_WW_Views_ApprovalConsole_Partials__Localization_cshtml();
        }
    }
}
#pragma warning restore 1591
