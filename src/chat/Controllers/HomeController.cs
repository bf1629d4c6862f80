/*
 * A POST to api/Home/home runs the GetProducts strategy through a StrategisList built around the
 * injected IGetProducts, then answers with the fixed text "test"; a GET to api/Home/test returns
 * another fixed string.
 */
using chat.Features;
using chat.Strategis;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;

namespace chat.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class HomeController : ControllerBase
    {
        private IGetProducts _getProducts;
        public HomeController(IGetProducts getProducts)
        {
            _getProducts = getProducts;
        }
        [HttpPost("home")]
        public IActionResult Home(dynamic json)
        {
            // A new StrategisList is built for each request, so the chosen strategy never carries
            // over between calls.
            StrategisList strategisList = new StrategisList(_getProducts);
            var strategyName = "GetProducts";
            // The same strategy name is used both to select the strategy and to build the
            // properties passed to RunStrategy.
            strategisList.ChangeStrategy(strategyName);
            StrategyPropierties propierties = new StrategyPropierties(strategyName);
            strategisList.RunStrategy(propierties);
            string res = "test";
            var reader = new StreamReader(Request.Body);
            return Ok(res);
        }
        [HttpGet("test")]
        public IActionResult Test()
        {
            return Ok("Works new9");
        }
    }
}
