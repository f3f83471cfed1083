/*
 * Contract that sends one mail, with subject and body, to several recipients.
 */
using System.Collections.Generic;

namespace VelvoRo.DataContracts.OperationContracts_
{
    public interface IMailSender
    {
        void SendMail(IEnumerable<string> recipients, string subject, string body);
    }
}
