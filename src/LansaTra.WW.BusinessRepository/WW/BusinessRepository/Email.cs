/*
 * Builds and sends HTML notification emails for the payment-batch approval workflow, covering
 * three cases: the next approvers, the submitter and final distribution list, or whoever a batch
 * is returned to. Each public method stops early with an empty list if the batch's organization
 * has notifications off or no recipient is found. Otherwise it HTML-encodes the user-supplied text
 * into a resource template, turns line breaks into <br/>, and sends one message to all recipients
 * over SMTP configured from GeneralSettings. It reports the outcome as a single EntityError: Low
 * priority on success, or High priority carrying the exception message on failure, so the caller
 * never sees the send exception itself.
 */
using ACCPAC.Advantage;
using Sage.CA.SBS.ERP.Sage300.Common.BusinessRepository;
using Sage.CA.SBS.ERP.Sage300.Common.Models;
using Sage.CA.SBS.ERP.Sage300.Common.Models.Reporting;
using Sage.CA.SBS.ERP.Sage300.Common.Resources;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using LansaTra.AccpacAPI;
using LansaTra.WW.BusinessRepository;
using LansaTra.WW.Models;
using LansaTra.WW.Resources;
using LansaTra.WW.Resources.Forms;

namespace LansaTra.WW.BusinessRepository
{
    public class Email
    {
        /// <summary>
        /// Collects the approvers configured at the given level of the batch's bank workflow,
        /// keeping only those who should still hear about the batch and who have an email address.
        /// Only string.Compare results of 0 count as a match, so user ids must match exactly.
        /// </summary>
        private static List<EmailRecipient> GetEmailRecipientsFromApprovers(GeneralSettings settings, PaymentBatch batch, int level)
        {
            List<EmailRecipient> recipients = new List<EmailRecipient>();
            // Approvers is indexed by workflow level, not by position in a zero-based list.
            List<string> userList = settings.Orgs[batch.OrgId].GetBankWorkflowSettings(batch.Bank).Approvers[level];
            if (userList == null || userList.Count == 0)
                return recipients;

            foreach (string userId in userList)
            {
                if (string.Compare(batch.SubmittedBy, userId) == 0)
                    continue; // submitter does not get notification for their own payment
                if (string.Compare(settings.UserId, userId) == 0)
                    continue; // current user is the one who did the workflow action, they probably know about it already

                // see if user already handled this batch:
                int i = 1;
                // Scans levels 1 up to level-1 of ApprovedBy; for example, at level 3 a user
                // recorded in ApprovedBy[1] or ApprovedBy[2] leaves the loop early with i below 3
                // and is skipped.
                for (; i < level; i++)
                {
                    if (string.Compare(batch.ApprovedBy[i], userId) == 0)
                        break; // this user has handled it before
                }
                if (i < level)
                    continue; // user handled it already, do not send them more notifications for this batch

                // send email since user has not handled this payment yet:
                var user = settings.LookupUser(userId);
                // Users the settings can't resolve, or with a blank email, are silently left out
                // rather than reported.
                if (user != null && !string.IsNullOrWhiteSpace(user.email))
                {
                    var recipient = new EmailRecipient();
                    recipient.Email = user.email;
                    recipient.Name = user.name;
                    recipients.Add(recipient);
                }
            }

            return recipients;
        }

        private static List<EmailRecipient> GetEmailRecipientsFromDistributionList(string DistributionList)
        {
            List<EmailRecipient> recipients = new List<EmailRecipient>();
            List<string> addedEmails = new List<string>(); // used to make sure we don't add the same email more than once

            // Spaces, commas and semicolons all separate addresses, and RemoveEmptyEntries drops
            // the blanks left by runs such as ", ".
            string[] addresses = DistributionList.Split(new[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string addr in addresses)
            {
                // The lowercased form is used only for the duplicate check, and the first spelling
                // seen is the one that is sent.
                if (!addedEmails.Contains(addr.ToLower()))
                {
                    // add email address if we don't already have it:
                    addedEmails.Add(addr.ToLower());
                    recipients.Add(new EmailRecipient { Email = addr, Name = addr });
                }
            }

            return recipients;
        }

        /// <summary>
        /// Returns a list with at most one entry, so callers can AddRange it next to
        /// distribution-list recipients.
        /// </summary>
        private static List<EmailRecipient> GetEmailRecipientsFromUser(GeneralSettings settings, string userId)
        {
            List<EmailRecipient> recipients = new List<EmailRecipient>();
            var user = settings.LookupUser(userId);
            if (user != null && !string.IsNullOrWhiteSpace(user.email))
            {
                var recipient = new EmailRecipient();
                recipient.Email = user.email;
                recipient.Name = user.name;
                recipients.Add(recipient);
            }

            return recipients;
        }

        /// <summary>
        /// Notifies the approvers who must act next after the current user's approval; approvals
        /// holds stamp or signature lines to append, and null means none.
        /// </summary>
        public static List<EntityError> EmailApprovers(GeneralSettings settings, PaymentBatch batch, List<string> approvals)
        {
            List<EntityError> errors = new List<EntityError>();

            var org = settings.Orgs[batch.OrgId];
            if (org.EmailNotification == false)
                return errors;

            // There is no further level to notify once the current level is the last; for example,
            // with ApprovalLevels 3, UserApprovalLevel 3 gives 4 > 3 and no email, while
            // UserApprovalLevel 1 notifies level 2.
            if (batch.UserApprovalLevel + 1 > batch.ApprovalLevels)
                return errors;

            // get list of recipients:
            List<EmailRecipient> recipients = new List<EmailRecipient>();
            // Sequential types notify only the following level, while parallel workflows always
            // draw their approvers from level 1.
            switch (batch.ApprovalType)
            {
                case Models.Enums.ApprovalTypeEnum.Sequential1:
                case Models.Enums.ApprovalTypeEnum.Sequential2:
                case Models.Enums.ApprovalTypeEnum.Sequential3:
                    recipients = GetEmailRecipientsFromApprovers(settings, batch, batch.UserApprovalLevel + 1);
                    break;
                case Models.Enums.ApprovalTypeEnum.Parallel:
                    recipients = GetEmailRecipientsFromApprovers(settings, batch, 1);
                    break;
                // This throw happens before the try block below, so an unhandled approval type
                // reaches the caller as an exception instead of a High-priority entry.
                default:
                    throw new Exception(string.Format("EmailApprovers: Approval type {0} not handled.", batch.ApprovalType));
            }

            if (recipients.Count == 0)
                return errors;

            // compose email:
            string subject = EmailSubject(settings, batch);
            StringBuilder body = new StringBuilder();

            // The template gets the batch number, description, company name and acting user's name
            // as arguments 0 to 3; every text argument except the number is HTML-encoded, because
            // the body is sent as HTML.
            body.AppendLine(string.Format(ApprovalConsoleResx.EmailBody, batch.BatchNumber, HtmlText(batch.Description), HtmlText(org.CompanyName), HtmlText(settings.UserName(settings.UserId))));

            if (approvals != null)
            {
                // include list of any stamps or signatures applied:
                body.AppendLine(string.Empty);
                foreach (string stamp in approvals)
                {
                    body.AppendLine(HtmlText(stamp));
                }
            }

            // AppendLine ends lines with Environment.NewLine, so this turns each line into an HTML
            // break; the text was encoded first, so these tags are not escaped.
            var bodyStr = body.ToString().Replace(Environment.NewLine, @"<br/>");

            // send email:
            try
            {
                System.Net.Mail.MailMessage message = new System.Net.Mail.MailMessage();
                // The MailAddress constructors here and in the recipient loop throw on a malformed
                // address, and that exception is caught and reported like a send failure.
                message.From = new System.Net.Mail.MailAddress(settings.EmailFrom);
                message.Subject = subject;
                message.IsBodyHtml = true;
                message.Body = bodyStr;
                foreach (var recipient in recipients)
                {
                    message.To.Add(new System.Net.Mail.MailAddress(recipient.Email, recipient.Name));
                }
                // Credentials always come from the settings and never from the process identity,
                // because UseDefaultCredentials is false.
                var mailClient = new System.Net.Mail.SmtpClient()
                {
                    Host = settings.EmailServer,
                    Port = settings.EmailPort,
                    EnableSsl = settings.EmailEnableSSL,
                    UseDefaultCredentials = false,
                    Credentials = new System.Net.NetworkCredential(settings.EmailUser, settings.EmailPassword)
                };
                // Disposing both objects after Send releases the SMTP connection and message
                // resources even if Send throws.
                using (mailClient) using (message) mailClient.Send(message);

                // The returned list carries informational results too, so success adds a
                // Low-priority entry rather than leaving it empty.
                EntityError message1 = new EntityError()
                {
                    Message = ApprovalConsoleResx.Msg_ApproversNotified,
                    Priority = Priority.Low
                };
            errors.Add(message1);
            }
            catch (Exception emailEx)
            {
                // Any failure from building the message through sending ends up here as one
                // High-priority entry that embeds the exception text.
                EntityError message1 = new EntityError()
                {
                    Message = string.Format(ApprovalConsoleResx.Msg_ApproversNotNotified, emailEx.Message),
                    Priority = Priority.High
                };
            errors.Add(message1);
            }

            return errors;
        }

        /// <summary>
        /// Tells the submitter and the organization's final distribution list that the batch was
        /// approved, or not approved when deleted is true; it also lists stamps, any split-off
        /// batch number and per-payment comments.
        /// </summary>
        public static List<EntityError> EmailSubmitter(GeneralSettings settings, PaymentBatch batch, bool deleted, List<string> approvals, List<string> paymentComments)
        {
            List<EntityError> errors = new List<EntityError>();

            var org = settings.Orgs[batch.OrgId];
            if (org.EmailNotification == false)
                return errors;

            List<EmailRecipient> recipients = new List<EmailRecipient>();
            // Both sources can add recipients, and the submitter is included only when the
            // organization opts in.
            if (org.NotifySubmitter)
                recipients.AddRange(GetEmailRecipientsFromUser(settings, batch.SubmittedBy));
            if (!string.IsNullOrEmpty(org.EmailToFinal))
                recipients.AddRange(GetEmailRecipientsFromDistributionList(org.EmailToFinal));

            if (recipients.Count == 0)
                return errors;

            // compose email:
            string subject = EmailSubject(settings, batch);
            StringBuilder body = new StringBuilder();

            // The deleted flag selects between the not-approved and approved templates, which get
            // the same four arguments.
            body.AppendLine(string.Format(deleted ? ApprovalConsoleResx.EmailBodyNotApproved : ApprovalConsoleResx.EmailBodyApproved, batch.BatchNumber, HtmlText(batch.Description), HtmlText(org.CompanyName), HtmlText(settings.UserName(settings.UserId))));

            if (approvals != null)
            {
                // include list of any stamps or signatures applied:
                body.AppendLine(string.Empty);
                foreach (string stamp in approvals)
                {
                    body.AppendLine(HtmlText(stamp));
                }
            }

            // A nonzero NewBatchNumber means unapproved payments were moved to another batch, so
            // both batch numbers are reported.
            if (batch.NewBatchNumber != 0)
            {
                // Show the new batch number for any payments that were not approved:
                body.AppendLine(string.Empty);
                body.AppendLine(string.Format(ApprovalConsoleResx.Msg_NotApprovedPaymentsPlacedInBatch, batch.BatchNumber, batch.NewBatchNumber));
            }

            // Comments on individual payments come last, each encoded on its own line after a
            // blank separator.
            if (paymentComments != null && paymentComments.Count > 0)
            {
                // include any comments made on individual payments:
                body.AppendLine(string.Empty);
                foreach (var comment in paymentComments)
                {
                    body.AppendLine(HtmlText(comment));
                }
            }

            var bodyStr = body.ToString().Replace(Environment.NewLine, @"<br/>");

            // send email:
            try
            {

                System.Net.Mail.MailMessage message = new System.Net.Mail.MailMessage();
                message.From = new System.Net.Mail.MailAddress(settings.EmailFrom);
                message.Subject = subject;
                message.IsBodyHtml = true;
                message.Body = bodyStr;
                foreach (var recipient in recipients)
                {
                    message.To.Add(new System.Net.Mail.MailAddress(recipient.Email, recipient.Name));
                }
                var mailClient = new System.Net.Mail.SmtpClient()
                {
                    Host = settings.EmailServer,
                    Port = settings.EmailPort,
                    EnableSsl = settings.EmailEnableSSL,
                    UseDefaultCredentials = false,
                    Credentials = new System.Net.NetworkCredential(settings.EmailUser, settings.EmailPassword)
                };
                using (mailClient) using (message) mailClient.Send(message);

                EntityError message1 = new EntityError()
                {
                    Message = ApprovalConsoleResx.Msg_SubmitterNotified,
                    Priority = Priority.Low
                };
            errors.Add(message1);
            }
            catch (Exception emailEx)
            {
                EntityError message1 = new EntityError()
                {
                    Message = string.Format(ApprovalConsoleResx.Msg_SubmitterNotNotified, emailEx.Message),
                    Priority = Priority.High
                };
            errors.Add(message1);
            }

            return errors;

        }

        /// <summary>
        /// Email Submitter (if returning to the beginning of the workflow) or Email Approvers (if returning to any earlier level).
        /// </summary>
        public static List<EntityError> EmailReturnedTo(GeneralSettings settings, PaymentBatch batch, int returnToLevel, string comments, List<string> approvals, List<string> paymentComments)
        {
            // A returnToLevel of 0 means the start of the workflow; any positive value is the
            // approval level the batch goes back to.
            List<EntityError> errors = new List<EntityError>();

            var org = settings.Orgs[batch.OrgId];
            if (org.EmailNotification == false)
                return errors;

            // get list of recipients:
            List<EmailRecipient> recipients = new List<EmailRecipient>();
            // At level 0 the recipients are chosen as in EmailSubmitter; otherwise the approvers
            // of that level are used, excluding the submitter, the current user and anyone
            // recorded in ApprovedBy below that level.
            if (returnToLevel == 0)
            {
                // email submitter:
                if (org.NotifySubmitter)
                    recipients.AddRange(GetEmailRecipientsFromUser(settings, batch.SubmittedBy));
                if (!string.IsNullOrEmpty(org.EmailToFinal))
                    recipients.AddRange(GetEmailRecipientsFromDistributionList(org.EmailToFinal));
            }
            else
            {
                // email approver:
                recipients = GetEmailRecipientsFromApprovers(settings, batch, returnToLevel);
            }

            if (recipients.Count == 0)
                return errors;

            // compose email:
            string subject = EmailSubject(settings, batch);
            StringBuilder body = new StringBuilder();

            body.AppendLine(string.Format(ApprovalConsoleResx.DefaultEmailReturnBody, batch.BatchNumber, HtmlText(batch.Description), HtmlText(org.CompanyName), HtmlText(settings.UserName(settings.UserId))));

            // The returning user's free-text comment is shown after a localized label, and only
            // when it is not empty.
            if (!string.IsNullOrEmpty(comments))
            {
                body.AppendLine(string.Empty);
                body.AppendLine(string.Format("{0}: {1}", SharedResx.Comment, HtmlText(comments)));
            }
            if (approvals != null)
            {
                // include list of any stamps or signatures applied:
                body.AppendLine(string.Empty);
                foreach (string stamp in approvals)
                {
                    body.AppendLine(HtmlText(stamp));
                }
            }

            if (paymentComments != null && paymentComments.Count > 0)
            {
                // include any comments made on individual payments:
                body.AppendLine(string.Empty);
                foreach (var comment in paymentComments)
                {
                    body.AppendLine(HtmlText(comment));
                }
            }

            var bodyStr = body.ToString().Replace(Environment.NewLine, @"<br/>");

            // send email:
            try
            {
                System.Net.Mail.MailMessage message = new System.Net.Mail.MailMessage();
                message.From = new System.Net.Mail.MailAddress(settings.EmailFrom);
                message.Subject = subject;
                message.IsBodyHtml = true;
                message.Body = bodyStr;
                foreach (var recipient in recipients)
                {
                    message.To.Add(new System.Net.Mail.MailAddress(recipient.Email, recipient.Name));
                }
                var mailClient = new System.Net.Mail.SmtpClient()
                {
                    Host = settings.EmailServer,
                    Port = settings.EmailPort,
                    EnableSsl = settings.EmailEnableSSL,
                    UseDefaultCredentials = false,
                    Credentials = new System.Net.NetworkCredential(settings.EmailUser, settings.EmailPassword)
                };
                using (mailClient) using (message) mailClient.Send(message);

                // The success and failure messages use the same returnToLevel split as recipient
                // selection, so the wording names the group that was actually emailed.
                if (returnToLevel == 0)
                {
                    EntityError message1 = new EntityError()
                    {
                        Message = ApprovalConsoleResx.Msg_SubmitterNotified,
                        Priority = Priority.Low
                    };
                errors.Add(message1);
                }
                else
                {
                    EntityError message2 = new EntityError()
                    {
                        Message = ApprovalConsoleResx.Msg_ApproversNotified,
                        Priority = Priority.Low
                    };
                errors.Add(message2);
                }
            }
            catch (Exception emailEx)
            {
                if (returnToLevel == 0)
                {
                    EntityError message1 = new EntityError()
                    {
                        Message = string.Format(ApprovalConsoleResx.Msg_SubmitterNotNotified, emailEx.Message),
                        Priority = Priority.High
                    };
                errors.Add(message1);
                }
                else
                {
                    EntityError message2 = new EntityError()
                    {
                        Message = string.Format(ApprovalConsoleResx.Msg_ApproversNotNotified, emailEx.Message),
                        Priority = Priority.High
                    };
                errors.Add(message2);
                }
            }

            return errors;
        }

        private static string UniqueEmailAddresses(string sEmail)
        {
            // Generate a unique list of email addresses from the provided comma separated list.

            string[] sEmailAddresses;
            sEmailAddresses = sEmail.Split(new[] { ' ', ',', ';' });

            // StringComparer.InvariantCultureIgnoreCase: Compares strings in a culture-sensitive manner,
            // using the invariant culture, and ignoring the case of the strings being compared.
            Dictionary<string, string> Unique_Email_Addresses = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

            // build the unique list of email addresses dictionary:
            foreach (string item in sEmailAddresses)
            {
                string address = item.Trim();
                if (!string.IsNullOrEmpty(address))
                {
                    //Skip email address if they already exist in the dictionary.
                    if (!Unique_Email_Addresses.ContainsKey(address))
                    {
                        Unique_Email_Addresses.Add(address, address);
                    }
                }
            }

            // build the email address list:
            string EmailAddresses = string.Empty;
            foreach (string address in Unique_Email_Addresses.Values)
            {
                if (!string.IsNullOrEmpty(EmailAddresses))
                {
                    EmailAddresses += ";";
                }
                EmailAddresses += address;
            }

            return EmailAddresses;
        }

        /// <summary>
        /// Builds the subject from the organization's template, or from the default resource when
        /// that template is blank, by replacing each %TOKEN% with a value taken from the batch or
        /// settings.
        /// </summary>
        private static string EmailSubject(GeneralSettings settings, PaymentBatch batch)
        {
            string subject = settings.Orgs[batch.OrgId].EmailSubject;
            if (string.IsNullOrWhiteSpace(subject))
                subject = ApprovalConsoleResx.DefaultEmailSubject;
            // %AUDTORG% can't match inside %AUDTORGNAME% because the closing % must come right
            // after ORG, so the order of replacement doesn't matter; the same holds for
            // %AUDTUSER%. Amounts use "N" with the currency's decimal count, so a Total of 1234.5
            // with 2 decimals becomes 1,234.50 in the current culture.
            var subjectReplacements = new Dictionary<string, string>()
            {
                { "%AUDTORG%", batch.OrgId },
                { "%AUDTORGNAME%", settings.CompanyName(batch.OrgId) },
                { "%CNTBTCH%", batch.BatchNumber.ToString() },
                { "%DATEBTCH%", batch.Date.Value.ToShortDateString() },
                { "%BATCHDESC%", batch.Description },
                { "%CNTENTER%", batch.Entries.ToString(CultureInfo.InvariantCulture) },
                { "%IDBANK%", batch.Bank},
                { "%BANKNAME%", batch.BankDescription},
                { "%AMTENTER%", batch.Total.ToString("N" + batch.CurrencyDecimals.ToString()) },
                { "%CODECURN%", batch.Currency},
                { "%AUDTUSER%", settings.UserId },
                { "%AUDTUSERNAME%", settings.UserName(settings.UserId) }
            };
            // Every token is replaced wherever it appears, and text the template has that matches
            // no key is left unchanged.
            foreach (var repl in subjectReplacements.Keys)
            {
                subject = subject.Replace(repl, subjectReplacements[repl]);
            }

            return subject;
        }

        /// <summary>
        /// Escapes characters that are special in HTML, so "A &amp; B" becomes "A &amp;amp; B" in
        /// the message body.
        /// </summary>
        private static string HtmlText(string text)
        {
            return System.Net.WebUtility.HtmlEncode(text);
        }
    }

    /// <summary>
    /// Pairs an address with the display name shown in the To header.
    /// </summary>
    public class EmailRecipient
    {
        public string Email { get; set; }
        public string Name { get; set; }
    }
}
