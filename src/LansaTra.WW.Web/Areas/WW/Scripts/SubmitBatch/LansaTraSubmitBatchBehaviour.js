/* The Submit Batch screen: gets a batch by its number and submits it, after the confirm message. */
"use strict";
var submitBatchBehaviour = {
    init: function () {
        submitBatchUI.init();
        sg.utls.showMessage({ Warnings: SubmitBatchViewModel.Data.Warnings });
        $("#btnGet").attr("title", submitBatchResources.FinderTitle).on("click", submitBatchBehaviour.get);
        $("#txtBatchNumber").on("change", submitBatchBehaviour.get);
        $("#btnSubmit").attr("title", submitBatchResources.SubmitTitle).on("click", submitBatchBehaviour.submit);
    },
    get: function () {
        var id = submitBatchUI.model.Data.BatchNumber();
        if (id) {
            submitBatchRepository.get(id, submitBatchUI.load);
        }
    },
    submit: function () {
        if (!submitBatchUI.model.Data.BatchNumber() || !window.confirm(submitBatchResources.SubmitConfirmMessage)) {
            return;
        }
        submitBatchRepository.submit(ko.mapping.toJS(submitBatchUI.model.Data), submitBatchUI.load);
    }
};
$(function () { submitBatchBehaviour.init(); });
