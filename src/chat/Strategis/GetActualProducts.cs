/*
 * Strategy that calls IGetProducts.GetProducts when it runs and ignores the properties. Its name
 * is the string passed in by its creator, which StrategisList matches against.
 */
using chat.Features;

namespace chat.Strategis
{
    public class GetActualProducts : Strategies
    {

        private IGetProducts _getProducts;
        private string _strategyName;


        public GetActualProducts(IGetProducts getProducts, string strategyName)
        {
            _strategyName = strategyName;

            _getProducts = getProducts;

        }

        public override void Execute(StrategyPropierties properties)
        {
            _getProducts.GetProducts();
        }

        public override string getStrategyName()
        {
            return _strategyName;
        }
    }
}
