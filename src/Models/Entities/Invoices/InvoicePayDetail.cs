/*
 * Holds decimal amounts split across cash, credit, bank account, Visa and other payment kinds,
 * plus a description.
 */
namespace FacturacionApi.Models.Entities.Invoices;
public class InvoicePayDetail {
    /// <summary>
    /// Leaves every amount at zero and Description null, unlike the other constructor.
    /// </summary>
    public InvoicePayDetail()
    {
            
    }

    public InvoicePayDetail(decimal cash, decimal credit, decimal bancAccount, decimal visa, string description,decimal others)
    {
        Cash = cash;
        Credit = credit;
        BancAccount = bancAccount;
        Visa = visa;
        Others = others;
        // A null or empty description becomes "Ninguna", so objects built here never have a blank
        // Description.
        if (string.IsNullOrEmpty(description)) {
            Description = "Ninguna";
        }else {
            Description = description;
        }
    }

    public decimal Others { get; set; }
    public int Id { get; set; }
    public decimal Cash { get; set; }
    public decimal Credit { get; set; }
    public decimal BancAccount { get; set; }
    public decimal Visa { get; set; }
    public string Description { get; set; }


}
