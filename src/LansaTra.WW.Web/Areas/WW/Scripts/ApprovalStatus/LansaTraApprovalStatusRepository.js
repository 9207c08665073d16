/* The Approval Status screen has no JSON action: its batch comes with the page. */
"use strict";
var approvalStatusRepository = {};
