/* The JSON actions of the Approval Console screen; each takes the console's data (companies and their batches) as the model. */
"use strict";
var approvalConsoleRepository = {
    post: function (action, data, callback) {
        sg.utls.ajaxPost(sg.utls.url("ApprovalConsole", action), data, callback);
    },
    getData: function (model, callback) {
        approvalConsoleRepository.post("GetData", { model: model }, callback);
    },
    saveBatch: function (model, orgId, batchNumber, entries, callback) {
        approvalConsoleRepository.post("SaveBatch", { model: model, orgId: orgId, batchNumber: batchNumber, entries: entries }, callback);
    },
    approveBatch: function (model, orgId, batchNumber, callback) {
        approvalConsoleRepository.post("ApproveBatch", { model: model, orgId: orgId, batchNumber: batchNumber }, callback);
    },
    returnBatch: function (model, orgId, batchNumber, returnToLevel, comments, callback) {
        approvalConsoleRepository.post("ReturnBatch", { model: model, orgId: orgId, batchNumber: batchNumber, returnToLevel: returnToLevel, comments: comments }, callback);
    },
    saveUserPreferences: function (model, callback) {
        approvalConsoleRepository.post("SaveUserPreferences", { model: model }, callback);
    },
    clearUserPreferences: function (model, callback) {
        approvalConsoleRepository.post("ClearUserPreferences", { model: model }, callback);
    }
};
