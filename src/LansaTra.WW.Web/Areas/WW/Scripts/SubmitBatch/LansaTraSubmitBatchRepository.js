/* The JSON actions of the Submit Batch screen. */
"use strict";
var submitBatchRepository = {
    get: function (id, callback) {
        sg.utls.ajaxPost(sg.utls.url("SubmitBatch", "Get"), { id: id }, callback);
    },
    submit: function (model, callback) {
        sg.utls.ajaxPost(sg.utls.url("SubmitBatch", "Submit"), { model: model }, callback);
    }
};
