/*
 * Stand-in for the Sage 300 Web UI host's common page script: the address of a screen's action,
 * JSON posts to it, the message area that shows a UserMessage, and the sagedatepicker binding of
 * the date boxes (the date part of the bound value, yyyy-mm-dd).
 */
var sg = sg || {};
sg.utls = {
    // The action's address: /<tenant>/<session>/WW/<controller>/<action>, from the page's own address.
    url: function (controller, action) {
        var parts = window.location.pathname.split("/").filter(function (p) { return p; });
        return "/" + parts[0] + "/" + parts[1] + "/WW/" + controller + "/" + action;
    },
    ajaxPost: function (url, data, success) {
        $.ajax({
            url: url, type: "POST", data: JSON.stringify(data || {}), contentType: "application/json; charset=utf-8", dataType: "json",
            success: success,
            error: function (xhr) { sg.utls.showMessage({ IsSuccess: false, Errors: [{ Priority: 0, Message: xhr.status + " " + xhr.statusText }] }); }
        });
    },
    // Shows the message, the errors (Error and High) and the other messages of a UserMessage.
    showMessage: function (userMessage) {
        var $messages = $("#message").empty();
        $("#success").text(userMessage && userMessage.Message ? userMessage.Message : "");
        if (!userMessage) return;
        $.each((userMessage.Errors || []).concat(userMessage.Warnings || []), function (i, e) {
            $("<div/>").addClass(e.Priority <= 1 ? "error" : "warning").text(e.Message).appendTo($messages);
        });
    }
};

ko.bindingHandlers.sagedatepicker = {
    init: function (element, valueAccessor) {
        $(element).on("change", function () {
            var value = valueAccessor();
            if (ko.isWriteableObservable(value)) value(element.value || null);
        });
    },
    update: function (element, valueAccessor) {
        var value = ko.unwrap(valueAccessor());
        element.value = value ? String(value).substring(0, 10) : "";
    }
};
