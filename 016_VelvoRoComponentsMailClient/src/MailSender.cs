using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using VelvoRo.DataContracts.OperationContracts_;
using Common.Logging;
using SYRATO.MailServiceClient;

namespace VelvoRo.Components.MailClient
{
    public class MailSender : IMailSender
    {
        private readonly ILog _log;

        public MailSender()
        {
            _log = LogManager.GetLogger<MailSender>();
        }

        ///<summary>
        /// Struktur für den Transport von Mail auf einem MailService / MailProxyService
        /// kann verwendet werden wenn kein E-Mail Server vor Ort zur Verfügung steht.
        ///</summary>
        ///<param name="recipients">Liste mit Mailempfängern</param>
        ///<param name="subject">Betreff</param>
        ///<param name="body">Nachricht</param>
        public void SendMail(IEnumerable<string> recipients, string subject, string body)
        {
            try
            {
                var msg = new MailMessage { From = new MailAddress("serviceinfo@mailer.example"), Subject = subject, Body = body };
                // Each recipient is parsed into a MailAddress before anything is sent, so one
                // malformed entry throws, no mail is sent at all, and the error ends up as a
                // warning.
                recipients.Select(x => new MailAddress(x)).ToList().ForEach(msg.To.Add);
                var status = new SYRATO.MailServiceClient.MailClient().SendMail(msg);
                // The lambda form only builds the status text when trace logging is enabled.
                _log.Trace(m => m("MailService meldet: {0}", status));
            }
            catch(Exception ex)
            {
                // Failures are only logged, never rethrown, so callers cannot tell whether the
                // mail went out.
                _log.Warn(m => m(ex.Message), ex);
            }
        }
    }
}
