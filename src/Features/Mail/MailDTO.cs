/*
 * Carries one outgoing email for MailService.SendMail: the recipient, subject and HTML body, plus
 * text attachment content that is used only when ContainsAttachment is set.
 */
namespace FacturacionApi.Features.Mail;

public class MailDTO
{
    public string toEmail { get; set; }
    public string subject { get; set; }
    public string body { get; set; }

    public string Attachment { get; set; }

    public string AttachmentName { get; set; }

    public bool ContainsAttachment { get; set; }
}
