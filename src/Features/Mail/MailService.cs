/*
 * Sends an email over SMTP using settings chosen per warehouse. The constructor binds the
 * SmtpSettings configuration section once as a fallback. SendMail asks GetEmailConfiguration for
 * the warehouse's stored Email entries, and gets back either a complete set built from them or, if
 * any entry is missing or malformed, the whole fallback. It then checks the recipient, builds an
 * HTML message sent from the SMTP username, optionally attaches text content, and sends it. An
 * empty Response.Message means success.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Mail;
using System.Text.Json;
using System.Threading.Tasks;
using FacturacionApi.Features.Common;
using FacturacionApi.Features.Configuration;
using Microsoft.Extensions.Configuration;

namespace FacturacionApi.Features.Mail;

public class MailService: IMailService
{
    private readonly IConfiguration _configuration;

    private static readonly HttpClient client = new HttpClient();

    private readonly IConfigurationService _configurationService;

    private SmtpSettings smtpSettings;

    public MailService(IConfiguration configuration, IConfigurationService configurationService)
    {
        _configuration = configuration;
        // Bound once per service instance; every fallback path in GetEmailConfiguration returns
        // this same object.
        smtpSettings = configuration.GetSection("SmtpSettings").Get<SmtpSettings>();
        _configurationService = configurationService;
    }


    public async Task<Response> SendMail(MailDTO mail, int WarehouseId)
    {
        // This local shadows the field and holds either the warehouse-specific or the fallback
        // settings.
        SmtpSettings smtpSettings =  await GetEmailConfiguration(ConfigurationsName.Email, WarehouseId);
        
        try
        {
            // Constructing MailAddress serves only to validate the recipient; a malformed value
            // such as "abc" throws, and its message is returned without sending.
            MailAddress address = new MailAddress(mail.toEmail);

        }
        catch (Exception e)
        {
           return new Response
           {
               Message = e.Message
           };
        }

        using (SmtpClient smtpClient = new SmtpClient(smtpSettings.SmtpServer, smtpSettings.SmtpPort))
        {
            smtpClient.UseDefaultCredentials = false;
            smtpClient.Credentials = new NetworkCredential(smtpSettings.Username, smtpSettings.Password);
            // SSL is enabled whatever port the settings give.
            smtpClient.EnableSsl = true;

            // The sender address is the SMTP username, so that username must itself parse as an
            // email address or MailAddress throws.
            MailMessage mailMessage = new MailMessage
            {
                From = new MailAddress(smtpSettings.Username),
                Subject = mail.subject,
                Body = mail.body,
                IsBodyHtml = true
            };

            mailMessage.To.Add(mail.toEmail);

            // Attachment holds content, not a path; it is attached as a UTF-8 text/html part named
            // AttachmentName.
            if (mail.ContainsAttachment && !string.IsNullOrEmpty(mail.Attachment))
                mailMessage.Attachments.Add(Attachment.CreateAttachmentFromString(mail.Attachment, mail.AttachmentName, System.Text.Encoding.UTF8, "text/html"));

            // Send is synchronous, and its exceptions are not caught here.
            smtpClient.Send(mailMessage);
           
        }
        
        return new Response
        {
            Message = string.Empty
        };
    }
    
    /// <summary>
    /// Reads the four entries by exact, case-sensitive name, taking the first match of each. Any
    /// absent or empty entry, or a port that Convert.ToInt32 rejects (such as "abc" or
    /// "99999999999"), returns the whole fallback rather than mixing stored and fallback values.
    /// For example, server, port "587" and username present with no password yields the fallback.
    /// </summary>
    private async Task<SmtpSettings?> GetEmailConfiguration(string configurationName, int WarehouseId)  
    {
        var configs = await _configurationService.GetConfigurationAsync(configurationName, WarehouseId);
       

        if (configs == null || !configs.Any())
        {
            
            return smtpSettings;
        }
        var SmtpServer = configs.Where(x => x.Name == "SmtpServer").FirstOrDefault()?.Value;
        if (string.IsNullOrEmpty(SmtpServer))
        {
           
            return smtpSettings;
        }

        var SmtpPort = configs.Where(x => x.Name == "SmtpPort").FirstOrDefault()?.Value;
        if (string.IsNullOrEmpty(SmtpPort))
        {
           
            return smtpSettings;
        }
        try
        {
            Convert.ToInt32(SmtpPort);

        }
        catch (Exception e)
        {
          

            return smtpSettings;
        }
        var Username = configs.Where(x => x.Name == "Username").FirstOrDefault()?.Value;
        if (string.IsNullOrEmpty(Username))
        {
          
            return smtpSettings;
        }
        var Password = configs.Where(x => x.Name == "Password").FirstOrDefault()?.Value;
        if (string.IsNullOrEmpty(Password))
        {
           
            return smtpSettings;
        }

        var configurationMail = new SmtpSettings 
        {
            SmtpServer = SmtpServer,
                SmtpPort = Convert.ToInt32(SmtpPort),
                Username = Username,
                Password = Password
        };
        return configurationMail;
    }


}

public class SmtpSettings 
{ 
       public string SmtpServer { get; set; } 
        public int SmtpPort { get; set; } 
        public string Username { get; set; } 
        public string Password { get; set; } 
}
