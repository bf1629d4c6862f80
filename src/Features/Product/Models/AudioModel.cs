/*
 * Wraps an audio Stream in a model object.
 */
namespace FacturacionApi.Features.Product.Models;

public class AudioModel
{
    public Stream AudioStream { get; set; }
}
