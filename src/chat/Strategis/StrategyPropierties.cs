/*
 * Options passed to a strategy run. The constructor argument becomes StrategyName.
 */
namespace chat.Strategis
{
    public class StrategyPropierties
    {

        public StrategyPropierties(string options)
        {
            StrategyName = options;
        }


        public string StrategyName { get; set; }
    }
}
