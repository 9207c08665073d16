/* The Audit Report screen's Knockout model, made from the page's AuditReportViewModel; the report type radio buttons bind its text. */
"use strict";
var auditReportUI = {
    model: null,
    init: function () {
        var model = ko.mapping.fromJS(AuditReportViewModel);
        model.ReportTypeText = ko.computed({
            read: function () { return String(model.Data.ReportType()); },
            write: function (value) { model.Data.ReportType(parseInt(value, 10)); }
        });
        auditReportUI.model = model;
        ko.applyBindings(model);
    },
    load: function (answer) {
        if (answer.Data) {
            ko.mapping.fromJS(answer.Data, {}, auditReportUI.model.Data);
        }
        sg.utls.showMessage(answer.UserMessage);
    }
};
