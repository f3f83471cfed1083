using System.Net.Mail;

namespace SYRATO.MailServiceClient
{
    /// <summary>
    /// Sends mail through SmtpClient as the program's configuration (system.net/mailSettings) says.
    /// </summary>
    public class MailClient
    {
        /// <summary>
        /// Returns a status text; a failed send throws SmtpException to the caller.
        /// </summary>
        public string SendMail(MailMessage mailMessage)
        {
            using (var smtpClient = new SmtpClient())
            {
                smtpClient.Send(mailMessage);
            }

            return "Gesendet an " + mailMessage.To;
        }
    }
}
