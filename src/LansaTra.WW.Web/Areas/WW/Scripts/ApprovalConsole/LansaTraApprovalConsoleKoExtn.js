/*
 * The Approval Console screen's Knockout model, made from the page's ApprovalConsoleViewModel: the
 * fields of the selected batch; the companies and batches of the last answer stay in data.
 */
"use strict";
var approvalConsoleUI = {
    model: null,
    data: { Companies: [] },
    batch: null,
    init: function () {
        var model = ko.mapping.fromJS(ApprovalConsoleViewModel);
        model.ShowBankCurrency = ko.computed(function () { return model.HasMulticurrencyLicense(); });
        approvalConsoleUI.model = model;
        ko.applyBindings(model);
    },
    // Shows the fields and totals of a batch (none: empty fields).
    select: function (orgId, batch) {
        var m = approvalConsoleUI.model;
        approvalConsoleUI.batch = batch ? { orgId: orgId, batch: batch } : null;
        batch = batch || {};
        m.BatchNumber(batch.BatchNumber || 0);
        m.BatchDescription(batch.Description || "");
        m.BatchDate(batch.Date || null);
        m.BankCode(batch.Bank || "");
        m.BankDescription(batch.BankDescription || "");
        m.BankCurrency(batch.Currency || "");
        m.NumPayments(batch.NumPayments || 0);
        m.TotalPayments(batch.TotalPayments || 0);
        m.TotalApproved(batch.TotalApproved || 0);
        m.TotalNotApproved(batch.TotalNotApproved || 0);
        m.SubmitterName(batch.SubmitterName || "");
        m.SubmitterEmail(batch.SubmitterEmail || "");
        m.Comment("");
    }
};
