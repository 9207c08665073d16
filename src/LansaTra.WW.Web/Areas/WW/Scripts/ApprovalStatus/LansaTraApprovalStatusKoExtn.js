/* The Approval Status screen's Knockout model, made from the page's ApprovalStatusViewModel: the batch, its levels with their approvers, its entries. */
"use strict";
var approvalStatusUI = {
    model: null,
    init: function () {
        var model = ko.mapping.fromJS(ApprovalStatusViewModel);
        var batch = model.Data.Batch;
        if (batch && batch.BatchNumber) {
            batch.DateText = ko.computed(function () { return String(batch.Date() || "").substring(0, 10); });
            batch.Levels = ko.computed(function () {
                var levels = [];
                for (var i = 1; i <= batch.ApprovalLevels(); i++) {
                    levels.push({ Level: i, ApprovedBy: batch.ApprovedByNames()[i] || batch.ApprovedBy()[i] || "" });
                }
                return levels;
            });
            ko.utils.arrayForEach(batch.PaymentEntries(), function (entry) {
                entry.DateText = String(entry.Date() || "").substring(0, 10);
            });
        }
        approvalStatusUI.model = model;
        ko.applyBindings(model);
    }
};
