/*
 * Stand-in for the Sage 300 Web UI host's common page script: the address of a screen's action,
 * JSON posts to it, and the message area that shows a UserMessage.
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
