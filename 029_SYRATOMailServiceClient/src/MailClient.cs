using System.Configuration;
using System.Net.Configuration;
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
            var smtpSection = (SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp");

            using (var smtpClient = new SmtpClient())
            {
                // The section is applied here as well, since Mono's SmtpClient does not read it.
                smtpClient.DeliveryMethod = smtpSection.DeliveryMethod;
                smtpClient.PickupDirectoryLocation = smtpSection.SpecifiedPickupDirectory.PickupDirectoryLocation;
                if (!string.IsNullOrEmpty(smtpSection.Network.Host))
                {
                    smtpClient.Host = smtpSection.Network.Host;
                    smtpClient.Port = smtpSection.Network.Port;
                }
                smtpClient.Send(mailMessage);
            }

            return "Gesendet an " + mailMessage.To;
        }
    }
}
