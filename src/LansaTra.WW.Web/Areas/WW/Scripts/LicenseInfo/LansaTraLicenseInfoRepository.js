/* The License Info screen has no JSON action: its data come with the page. */
"use strict";
var licenseInfoRepository = {};
