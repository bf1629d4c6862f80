/*
 * Exposes the product HTTP API under api/Product. Every action except DescargarPDF and TestAudio
 * requires an authenticated caller. Most actions forward their arguments unchanged to
 * IProductService and return its Response, so validation and permission checks happen in the
 * service. Put writes a Products entity straight through the generic repository, and DescargarPDF
 * renders sample PDF, PNG or barcode output chosen by its quantity argument. PostAudio stores an
 * uploaded file on disk, and the token helpers read the bearer token from the request and ask
 * ITokenService to validate or describe it.
 */
using System.IO;
using System.Threading.Tasks;
using chat.Models.Repositories;
using FacturacionApi.Features.Common;
using FacturacionApi.Features.Logger;
using FacturacionApi.Models.Entities;
using FacturacionApi.Models.Entities.Users;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using SkiaSharp;
using static System.Net.Mime.MediaTypeNames;

namespace FacturacionApi.Features.Product;

[Route("api/[controller]")]
[ApiController]
public class ProductController : ControllerBase
{
    private readonly IGenericRepository<Products> _productsRepository;
    private readonly IProductService _productService;


    private readonly Auth.TokenService.ITokenService _tokenService;

    private readonly Logger.ILogger _logger;

    public ProductController(IGenericRepository<Products> productsRepository, IProductService productService,
        Auth.TokenService.ITokenService tokenService, Logger.ILogger logger)
    {
        _productsRepository = productsRepository;
        _productService = productService;
        _tokenService = tokenService;
        _logger = logger;
    }

    [Authorize]
    [HttpGet("GetByWareHouse")]
    public async Task<Response> GetProductsByWareHouse(string userid)
    {
        // The caller's user id is the only input; the service resolves the warehouse from it.
        return await _productService.GetProductByWareHouse(userid);
    }


    [Authorize]
    [HttpGet("GetCategoryByEnterprise")]
    public async Task<Response> GetCategoryByEnterprise(string userId)
    {
        // Forwards to the service's GetCategoryByWareHouse, keyed by the caller's user id.
        return await _productService.GetCategoryByWareHouse(userId);
    }

    [Authorize]
    [HttpGet("GetCategorys")]
    public async Task<Response> GetCategorys(string userId)
    {
        // Forwards to the service's GetCategoryByEnterprise.
        return await _productService.GetCategoryByEnterprise(userId);
    }

    [Authorize]
    [HttpGet("GetUMByEnterprise")]
    public async Task<Response> GetUMByEnterprise(string userId)
    {
        return await _productService.GetUMByEnterprise(userId);
    }

    [Authorize]
    [HttpGet("GetDiscountsByWarehouse")]
    public async Task<Response> GetDiscountsByWarehouse(string userId)
    {
        return await _productService.GetDiscountsByWarehouse(userId);
    }

    [Authorize]
    [HttpGet("DeleteDiscountById")]
    public async Task<Response> DeleteDiscountById(string userId, int id)
    {
        // The service receives both the user id and the discount id and performs the removal.
        return await _productService.DeleteDiscount(userId, id);
    }

    [Authorize]
    [HttpPost("AddNewProduct")]
    public async Task<Response> AddNewProduct([FromBody] ProductDTO product)
    {
        return await _productService.AddProduct(product);
    }

    [Authorize]
    [HttpPost("AddNewCategory")]
    public async Task<Response> AddNewCategory([FromBody] CategoryDTO category)
    {
        return await _productService.AddNewCategory(category);
    }

    [Authorize]
    [HttpPost("UpdateProduct")]
    public async Task<Response> UpdateProduct([FromBody] ProductDTO product)
    {
        return await _productService.UpdateProduct(product);
    }

    [Authorize]
    [HttpPost("DeleteProduct")]
    public async Task<Response> DeleteProduct([FromBody] ProductDTO product)
    {
        return await _productService.DeleteProduct(product);
    }

    [Authorize]
    [HttpPost("DeleteProductByList")]
    public async Task<Response> DeleteProductByList([FromBody] ProductToDeleteRequest request)
    {
        // Passes the whole list, with the caller's identifier, to the service in one call.
        return await _productService.DeleteProductByList(request);
    }

    [Authorize]
    [HttpPut("id")]
    public async Task<ActionResult<Products>> Put(int id, Products product)
    {
        // The id argument overwrites any Id in the body, so the entity updated is the one named by
        // id.
        product.Id = id;

        var result = await _productsRepository.Update(product);

        // Returns the repository's Update result wrapped in 200 OK, not a Response.
        return Ok(result);
    }


    [Authorize]
    [HttpGet("GetProductValues")]
    public async Task<Response> GetProductValues(string userId)
    {
        return await _productService.GetProductsValues(userId);
    }

    [Authorize]
    [HttpPost("AddProductTransaccion")]
    public async Task<Response> AddProductTransaccion(Models.ProductTransaccion request)
    {
        // The complex request binds from the body by the ApiController convention; any checks
        // happen in the service.
        return await _productService.AddProductTransaccion(request);
    }
    
    [Authorize]
    [HttpPost("AddNewDiscount")]
    public async Task<Response> AddNewDiscount(DiscountDTO request)
    {
        return await _productService.AddNewDiscount(request);
    }
    
    [Authorize]
    [HttpPost("PritProductInformation")]
    public async Task<Response> PritProductInformation([FromBody] ProductDTO product)
    {
        return await _productService.PrintProductInformation(product);
    }
    
    
    
    /// <summary>
    /// Chooses output by quantity. A value of 1 returns a one-page PDF, 2 returns a 200x200 blue
    /// PNG with white text, and 3 returns a Code128 barcode PNG. Any other value, including 0,
    /// returns an empty 200 OK. Each branch, when generation throws, logs "exepcion " plus the
    /// exception text through the logger and answers 500.
    /// </summary>
    [HttpGet("descargar-pdfnew")]
    public async Task<IActionResult> DescargarPDF(int id, int quantity)
    {
        if (quantity == 1)
        {
            try
            {
                var document = new PdfDocument();
				
                // Crear una página
                var page = document.AddPage();
					
                // Configurar las propiedades de la página
                var gfx = XGraphics.FromPdfPage(page);
                var font = new XFont("Arial", 12);
					
                // Dibujar el texto en la página
                gfx.DrawString("Generate PDF with code", font, XBrushes.Black, new XRect(10, 10, page.Width, page.Height), XStringFormats.TopLeft);
					
                // Guardar el documento PDF
                var stream = new MemoryStream();
                // Passing false keeps the MemoryStream open after saving so File can still read
                // it.
                document.Save(stream, false);
                // Saving leaves the position at the end; without rewinding, the response body
                // would be empty.
                stream.Seek(0, SeekOrigin.Begin);
					
                // Devolver el archivo PDF al cliente
                return File(stream, "application/pdf", "mi_archivo.pdf");
            }
            catch (Exception e)
            {
                string exception = "exepcion " + e.Message + " ";
                
                LoggerDTO loggerDTO = new LoggerDTO(exception, 206, "PDF","Print","Print", 0);
                
                await _logger.CreateLogerTransaccion(loggerDTO);

                return StatusCode(StatusCodes.Status500InternalServerError);
                
                
            } 
        }
        else if (quantity == 2)
        {
            try
            {
                // Crear un objeto SKBitmap (bitmap)
                using (var bitmap = new SKBitmap(200, 200))
                {
                    // Crear un lienzo para dibujar en el bitmap
                    using (var canvas = new SKCanvas(bitmap))
                    {
                        // Limpiar el lienzo (por ejemplo, llenar con un color de fondo)
                        canvas.Clear(SKColors.Blue);

                        // Configurar un pincel (SKPaint) para dibujar
                        using (SKPaint paint = new SKPaint())
                        {
                            paint.Color = SKColors.White; // Color del texto

                            // Dibujar texto en el lienzo
                            canvas.DrawText("Hello, Image!", 10, 100, paint);
                        }

                        // Guardar el bitmap en un archivo local (opcional)
                        string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mi_imagen.png");
                        // Encodes the bitmap to PNG and writes it to mi_imagen.png under the
                        // application base directory. The file is then reopened, and the
                        // FileStreamResult disposes that read stream after the response is sent.
                        using (SKImage image = SKImage.FromBitmap(bitmap))
                        {
                            using (SKData data = image.Encode(SKEncodedImageFormat.Png, 100))
                            {
                                using (FileStream stream = System.IO.File.OpenWrite(path))
                                {
                                    data.SaveTo(stream);
                                }
                            }
                        }

                        // Leer el bitmap desde un archivo local
                        FileStream readStream = System.IO.File.OpenRead(path);

                        // Devolver la imagen como respuesta
                        return File(readStream, "image/png");
                    }
                }
            }
            catch (Exception e)
            {
                string exception = "exepcion " + e.Message + " ";

                LoggerDTO loggerDTO = new LoggerDTO(exception, 223, "imagen", "Print", "Print", 0);
                
                await _logger.CreateLogerTransaccion(loggerDTO);

                return StatusCode(StatusCodes.Status500InternalServerError);
                
            } 
         
        }
        else if (quantity == 3) // Const de codigo
        {
            try
            {
                // Builds a Code128 barcode of the literal "1234" with its text label centered, 500
                // wide by 600 high, matching the size passed to Encode.
                BarcodeStandard.Barcode barcode = new BarcodeStandard.Barcode();

                barcode.IncludeLabel = true;
                barcode.Alignment = BarcodeStandard.AlignmentPositions.Center;
                barcode.Width = 500;
                barcode.Height = 600;
                using SKImage img = barcode.Encode(BarcodeStandard.Type.Code128, "1234", 500, 600);

                using SKBitmap bitmap = SKBitmap.FromImage(img);

                // Guardar el bitmap en un archivo local (opcional)
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mi_imagen2.png");
                // Re-wraps the barcode bitmap as an image, encodes it to PNG and writes
                // mi_imagen2.png, which is then reopened and streamed back like the quantity 2
                // branch.
                using (SKImage image = SKImage.FromBitmap(bitmap))
                {
                    using (SKData data = image.Encode(SKEncodedImageFormat.Png, 100))
                    {
                        using (FileStream stream = System.IO.File.OpenWrite(path))
                        {
                            data.SaveTo(stream);
                        }
                    }
                }
                // Leer el bitmap desde un archivo local
                FileStream readStream = System.IO.File.OpenRead(path);

                // Devolver la imagen como respuesta
                return File(readStream, "image/png");
            }
            catch (Exception e)
            {
                string exception = "exepcion " + e.Message + " ";

                LoggerDTO loggerDTO = new LoggerDTO(exception, 287, "barcoe", "Print", "Print", 0);
                
                await _logger.CreateLogerTransaccion(loggerDTO);

                return StatusCode(StatusCodes.Status500InternalServerError);
                
            } 
        }

        
        
        // Reached only when quantity is not 1, 2 or 3.
        return Ok();
    }


    /// <summary>
    /// Returns the bearer token if the Authorization header starts with "Bearer " and ITokenService
    /// accepts it, otherwise an empty string; "Bearer abc" yields "abc". A header without the
    /// prefix still sends an empty token to GetTokenResponse.
    /// </summary>
    private string GetValidToken()
    {
        string token = "";
        if (!HttpContext.Request.Headers.ContainsKey("Authorization")) return string.Empty;

        var authorizationHeader = HttpContext.Request.Headers["Authorization"];

        // Only the first header value is examined, and the prefix match is case-sensitive.
        if (authorizationHeader[0].StartsWith("Bearer ")) token = authorizationHeader[0].Substring("Bearer ".Length);

        if (_tokenService.GetTokenResponse(token))
        {
            return token;
        }

        return string.Empty;
    }

    [Authorize]
    [HttpPost("PostAudio")]
    public async Task<IActionResult> PostAudio()
    {
        // Obtener el archivo MP3 de la solicitud
        var httpRequest = HttpContext.Request;
        // Reading Form parses the body as form data; a request with no files gets 400.
        if (httpRequest.Form.Files.Count > 0)
        {
            var audioFile = httpRequest.Form.Files[0]; // Asumiendo que solo se está subiendo un archivo
            // The Audios folder is relative to the process's current directory, not the
            // application base directory used by DescargarPDF.
            string rutaCarpeta = Path.Combine(Directory.GetCurrentDirectory(), "Audios");

            // Verificar si la carpeta no existe y crearla si es necesario
            if (!Directory.Exists(rutaCarpeta))
            {
                Directory.CreateDirectory(rutaCarpeta);
            }

            // Construir la ruta del archivo
            string rutaArchivo = Path.Combine(rutaCarpeta, Path.GetFileName(audioFile.FileName));


            // Guardar el archivo MP3
            using (var fileStream = new FileStream(rutaArchivo, FileMode.Create))
            {
                // FileMode.Create replaces any existing file of the same name, and
                // Path.GetFileName keeps only the last segment of the client's name, so
                // "dir/song.mp3" is stored as "song.mp3".
                await audioFile.CopyToAsync(fileStream);
            }

            return Ok(new {message = "Archivo de audio recibido."});
        }

        return BadRequest(new {message = "No se ha recibido ningún archivo de audio."});
    }

    [HttpPost("TestAudio")]
    public async Task<Response> TestAudio()
    {
        return await _productService.TestAudio();
    }

    private UserPermisionDetail? getUserPermisionDetail(string token)
    {
        // Returns ITokenService's permission detail for the token, or null when the service yields
        // none.
        return _tokenService.GetTokenInfo(token);
    }
}
