/* The Approval Status screen: the entries grid's headings, then the batch. */
"use strict";
var approvalStatusBehaviour = {
    init: function () {
        $("#colEntry").text(approvalStatusResources.Entry);
        $("#colDate").text(approvalStatusResources.Date);
        $("#colVendorNumber").text(approvalStatusResources.VendorNumber);
        $("#colVendorPayeeName").text(approvalStatusResources.VendorPayeeName);
        $("#colAmount").text(approvalStatusResources.Amount);
        $("#colEnteredBy").text(approvalStatusResources.EnteredBy);
        $("#colComment").text(approvalStatusResources.Comment);
        approvalStatusUI.init();
        sg.utls.showMessage(ApprovalStatusViewModel.UserMessage);
    }
};
$(function () { approvalStatusBehaviour.init(); });
