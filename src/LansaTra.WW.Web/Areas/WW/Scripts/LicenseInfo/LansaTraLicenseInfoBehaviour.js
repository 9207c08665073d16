/* The License Info screen: binds the license data and shows the license messages. */
"use strict";
var licenseInfoBehaviour = {
    init: function () {
        licenseInfoUI.init();
        sg.utls.showMessage(LicenseInfoViewModel.UserMessage);
    }
};
$(function () { licenseInfoBehaviour.init(); });
