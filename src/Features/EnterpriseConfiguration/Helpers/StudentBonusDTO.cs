/*
 * Holds an uploaded file as raw bytes, with a name, middle name, code and user value for a student
 * bonus entry.
 */
namespace FacturacionApi.Features.EnterpriseConfiguration.Helpers
{
    public class StudentBonusDTO
    {
        public byte[] File { get; set; }
        public string Name { get; set; }
        public string MiddleName { get; set; }
        public string Code { get; set; }
        public string User { get; set; }
    }
}
