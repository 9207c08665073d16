/* The License Info screen's Knockout model, made from the page's LicenseInfoViewModel. */
"use strict";
var licenseInfoUI = {
    model: null,
    init: function () {
        licenseInfoUI.model = ko.mapping.fromJS(LicenseInfoViewModel);
        ko.applyBindings(licenseInfoUI.model);
    }
};
