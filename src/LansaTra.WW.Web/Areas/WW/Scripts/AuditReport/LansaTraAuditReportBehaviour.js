/* The Audit Report screen: checks the options, generates the report and opens its PDF from the site's Logs folder; saves and clears the options. */
"use strict";
var auditReportBehaviour = {
    init: function () {
        auditReportUI.init();
        sg.utls.showMessage(AuditReportViewModel.UserMessage);
        $("#btnGenerate").on("click", auditReportBehaviour.generate);
        $("#btnSaveUserPreferences").text(auditReportResources.SaveUserPreferences).on("click", function () {
            auditReportRepository.saveUserPreferences(ko.mapping.toJS(auditReportUI.model.Data), auditReportUI.load);
        });
        $("#btnClearUserPreferences").text(auditReportResources.ClearUserPreferences).on("click", function () {
            auditReportRepository.clearUserPreferences(ko.mapping.toJS(auditReportUI.model.Data), auditReportUI.load);
        });
    },
    // The first of the four option errors, or null when the options can make a report.
    check: function (data) {
        if (Number(data.FromBatch) > Number(data.ToBatch)) return auditReportResources.Error_BatchNumberRange;
        if (data.FromDate && data.ToDate && String(data.FromDate) > String(data.ToDate)) return auditReportResources.Error_BatchDateRange;
        if (!(data.IncludeTypeEntered || data.IncludeTypeImported || data.IncludeTypeGenerated || data.IncludeTypeSystem || data.IncludeTypeExternal)) {
            return auditReportResources.Error_NoBatchTypeSelected;
        }
        if (!(data.IncludeStatusOpen || data.IncludeStatusOpenAndApproved || data.IncludeStatusReadyToPost || data.IncludeStatusPosted || data.IncludeStatusInProgress)) {
            return auditReportResources.Error_NoBatchStatusSelected;
        }
        return null;
    },
    generate: function () {
        var data = ko.mapping.toJS(auditReportUI.model.Data);
        var error = auditReportBehaviour.check(data);
        if (error) {
            sg.utls.showMessage({ IsSuccess: false, Errors: [{ Priority: 0, Message: error }] });
            return;
        }
        auditReportRepository.generateReport(data, function (answer) {
            auditReportUI.load(answer);
            if (answer.UserMessage && answer.UserMessage.IsSuccess && answer.Data.ReportFileName) {
                window.open(window.baseurl + "Logs/" + answer.Data.ReportFileName);
            }
        });
    }
};
$(function () { auditReportBehaviour.init(); });
