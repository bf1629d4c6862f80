/*
 * Routes to api/Mail and holds the IMailService passed to its constructor.
 */
using Microsoft.AspNetCore.Mvc;

namespace FacturacionApi.Features.Mail;

[Route("api/[controller]")]
[ApiController]
public class MailController:ControllerBase
{
    private readonly IMailService _mailService;


    public MailController(IMailService mailService)
    {
        _mailService = mailService;
    }
    
}
