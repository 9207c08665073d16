/* The Submit Batch screen's Knockout model, made from the page's SubmitBatchViewModel and refreshed from each answer. */
"use strict";
var submitBatchUI = {
    model: null,
    init: function () {
        submitBatchUI.model = ko.mapping.fromJS(SubmitBatchViewModel);
        ko.applyBindings(submitBatchUI.model);
    },
    load: function (answer) {
        if (answer.Data) {
            ko.mapping.fromJS(answer.Data, {}, submitBatchUI.model.Data);
        }
        sg.utls.showMessage(answer.UserMessage);
    }
};
