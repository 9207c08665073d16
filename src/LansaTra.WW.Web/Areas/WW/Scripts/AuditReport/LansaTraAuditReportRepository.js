/* The JSON actions of the Audit Report screen. */
"use strict";
var auditReportRepository = {
    generateReport: function (model, callback) {
        sg.utls.ajaxPost(sg.utls.url("AuditReport", "GenerateReport"), { model: model }, callback);
    },
    saveUserPreferences: function (model, callback) {
        sg.utls.ajaxPost(sg.utls.url("AuditReport", "SaveUserPreferences"), { model: model }, callback);
    },
    clearUserPreferences: function (model, callback) {
        sg.utls.ajaxPost(sg.utls.url("AuditReport", "ClearUserPreferences"), { model: model }, callback);
    }
};
