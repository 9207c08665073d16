/*
 * The Approval Console screen: the tree of companies and their batches, the payments of the selected
 * batch with their approve boxes and comments, the documents and distributions of the selected
 * payment, and Save, Approve, Return and Refresh; each action reloads the console from its answer.
 */
"use strict";
var approvalConsoleBehaviour = {
    init: function () {
        var r = approvalConsoleResources;
        approvalConsoleUI.init();
        sg.utls.showMessage(ApprovalConsoleViewModel.UserMessage);
        $("#btnRefresh").on("click", approvalConsoleBehaviour.refresh);
        $("#btnSave").on("click", approvalConsoleBehaviour.save);
        $("#btnApprove").on("click", approvalConsoleBehaviour.approve);
        $("#btnReturn").on("click", approvalConsoleBehaviour.openReturn);
        $("#btnReturnOK").on("click", approvalConsoleBehaviour.returnBatch);
        $("#btnReturnCancel").on("click", function () { $("#returnPopup").hide(); });
        $("#btnSaveUserPreferences").text(r.SaveUserPreferences).on("click", function () {
            approvalConsoleRepository.saveUserPreferences(approvalConsoleUI.data, approvalConsoleBehaviour.message);
        });
        $("#btnClearUserPreferences").text(r.ClearUserPreferences).on("click", function () {
            approvalConsoleRepository.clearUserPreferences(approvalConsoleUI.data, approvalConsoleBehaviour.message);
        });
        approvalConsoleBehaviour.refresh();
    },
    message: function (answer) {
        sg.utls.showMessage(answer.UserMessage);
    },
    refresh: function () {
        approvalConsoleRepository.getData(approvalConsoleUI.data, approvalConsoleBehaviour.load);
    },
    // Takes an answer: the companies and batches, the tree, the message; the selected batch stays selected.
    load: function (answer) {
        var selected = approvalConsoleUI.batch;
        approvalConsoleUI.data = answer.Data || { Companies: [] };
        sg.utls.showMessage(answer.UserMessage);
        var $tree = $("<ul/>");
        $.each(approvalConsoleUI.data.Companies, function (i, company) {
            var $batches = $("<ul/>");
            $.each(company.PaymentBatches, function (j, batch) {
                $("<a href='#'/>").text(batch.BatchNumber + " - " + batch.Description).on("click", function () {
                    approvalConsoleBehaviour.select(company.OrgId, batch.BatchNumber);
                    return false;
                }).appendTo($("<li/>").appendTo($batches));
            });
            $("<li/>").text(company.Name).append($batches).appendTo($tree);
        });
        $("#treeview").empty().append($tree);
        if (selected && approvalConsoleBehaviour.find(selected.orgId, selected.batch.BatchNumber)) {
            approvalConsoleBehaviour.select(selected.orgId, selected.batch.BatchNumber);
        } else {
            approvalConsoleBehaviour.select(null, null);
        }
    },
    find: function (orgId, batchNumber) {
        var found = null;
        $.each(approvalConsoleUI.data.Companies, function (i, company) {
            $.each(company.OrgId === orgId ? company.PaymentBatches : [], function (j, batch) {
                if (batch.BatchNumber === batchNumber) found = batch;
            });
        });
        return found;
    },
    table: function (id, headings, rows) {
        var $table = $("<table class='grid'/>");
        $("<tr/>").append($.map(headings, function (h) { return $("<th/>").text(h); })).appendTo($table);
        $.each(rows, function (i, cells) {
            $("<tr/>").append($.map(cells, function (c) { return $("<td/>").append(c); })).appendTo($table);
        });
        $("#" + id).empty().append($table);
    },
    // Shows a batch: its fields and its payments, each with its approve box and comment.
    select: function (orgId, batchNumber) {
        var r = approvalConsoleResources;
        var batch = batchNumber ? approvalConsoleBehaviour.find(orgId, batchNumber) : null;
        approvalConsoleUI.select(orgId, batch);
        var rows = $.map(batch ? batch.PaymentEntries : [], function (entry) {
            var $link = $("<a href='#'/>").text(entry.EntryNumber).on("click", function () { approvalConsoleBehaviour.details(entry); return false; });
            return [[$link,
                $("<input type='checkbox' class='approve'/>").attr("data-entry", entry.EntryNumber).prop("checked", entry.IsApproved),
                String(entry.Date).substring(0, 10), entry.VendorNumber, entry.Payee, entry.BankAmount, entry.EnteredBy,
                $("<input type='text' class='comment'/>").attr("data-entry", entry.EntryNumber).val(entry.Comment)]];
        });
        approvalConsoleBehaviour.table("paymentsGrid", [r.Entry, r.Approved, r.Date, r.VendorNumber, r.VendorPayeeName, r.PaymentAmount, r.EnteredBy, r.Comment], rows);
        approvalConsoleBehaviour.details(null);
    },
    // Shows the documents a payment pays, or the distributions of a misc. payment.
    details: function (entry) {
        var r = approvalConsoleResources;
        var docs = $.map(entry && entry.PaymentDetails ? entry.PaymentDetails : [], function (d) {
            return [[d.InvoiceNumber, d.DocumentTypeDescription, String(d.InvoiceDate || "").substring(0, 10), d.InvoiceDescription, d.PurchaseOrderNumber, d.PaymentAmount]];
        });
        var dists = $.map(entry && entry.MiscPaymentDetails ? entry.MiscPaymentDetails : [], function (d) {
            return [[d.DistributionCode, d.Account, d.AccountDescription, d.Reference, d.Description, d.FunctionalAmount]];
        });
        approvalConsoleBehaviour.table("documentsGrid", [r.DocumentNumber, r.DocumentType, r.Date, r.Description, r.PONumber, r.Amount], docs);
        approvalConsoleBehaviour.table("distGrid", [r.DistributionCode, r.GLAccount, r.AccountDescription, r.Reference, r.Description, r.Amount], dists);
        $("#docsSection").toggle(docs.length > 0);
        $("#distSection").toggle(dists.length > 0);
    },
    // The payments as the page shows them: approved or not, and their comments.
    entries: function () {
        return $("#paymentsGrid input.approve").map(function () {
            var number = Number($(this).attr("data-entry"));
            return { EntryNumber: number, IsApproved: this.checked, Comment: $("#paymentsGrid input.comment[data-entry='" + number + "']").val() };
        }).get();
    },
    save: function () {
        var selected = approvalConsoleUI.batch;
        if (!selected || !window.confirm(approvalConsoleResources.Msg_SaveChangesToBatch)) return;
        approvalConsoleRepository.saveBatch(approvalConsoleUI.data, selected.orgId, selected.batch.BatchNumber, approvalConsoleBehaviour.entries(), approvalConsoleBehaviour.load);
    },
    approve: function () {
        var selected = approvalConsoleUI.batch;
        if (!selected || !window.confirm(approvalConsoleResources.Msg_ApproveBatch)) return;
        approvalConsoleUI.batch = null;
        approvalConsoleRepository.approveBatch(approvalConsoleUI.data, selected.orgId, selected.batch.BatchNumber, approvalConsoleBehaviour.load);
    },
    // The return popup: to the submitter, or (but for a Parallel batch) to a level below the user's.
    openReturn: function () {
        var r = approvalConsoleResources;
        var selected = approvalConsoleUI.batch;
        if (!selected) return;
        var options = [{ text: r.ThePersonWhoSubmittedTheBatch, value: 0 }];
        if (selected.batch.ApprovalType !== 3) {
            for (var level = 1; level < selected.batch.UserApprovalLevel; level++) {
                options.push({ text: r.Level_N_Approvers.replace("{0}", level), value: level });
            }
        }
        $("#ddlReturnTo").replaceWith("<select id='ddlReturnTo' class='large'></select>");
        $.each(options, function (i, o) { $("<option/>").val(o.value).text(o.text).appendTo("#ddlReturnTo"); });
        approvalConsoleUI.model.Comment("");
        $("#returnPopup").attr("title", r.ReturnBatch).show();
    },
    returnBatch: function () {
        var selected = approvalConsoleUI.batch;
        var comments = approvalConsoleUI.model.Comment();
        if (!comments) {
            sg.utls.showMessage({ IsSuccess: false, Errors: [{ Priority: 0, Message: approvalConsoleResources.Error_NoComment }] });
            return;
        }
        $("#returnPopup").hide();
        approvalConsoleUI.batch = null;
        approvalConsoleRepository.returnBatch(approvalConsoleUI.data, selected.orgId, selected.batch.BatchNumber,
            parseInt($("#ddlReturnTo").val(), 10), comments, approvalConsoleBehaviour.load);
    }
};
$(function () { approvalConsoleBehaviour.init(); });
