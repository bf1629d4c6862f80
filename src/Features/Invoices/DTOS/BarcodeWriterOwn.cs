/*
 * Holds one barcode print request: code, price kept as a string, name, target printer, number of
 * copies, width and height. The parameterless constructor leaves every property at its default for
 * callers that set them one by one.
 */
namespace FacturacionApi.Features.Invoices.DTOS
{
    public class BarcodeWriterOwn
    {
        public BarcodeWriterOwn(string code, string price, string name,string printerName,int copyQuantity,int width,int height)
        {
            Code = code;
            Price = price;
            Name = name;
            PrinterName = printerName;
            CopyQuantity = copyQuantity;
            Width = width;
            Height = height;
        }
        public BarcodeWriterOwn()
        {
        }
        public string Code { get; set; }
        public string  Price { get; set; }
        public string Name { get; set; }
        public string PrinterName { get; set; }
        public int CopyQuantity { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }
}
