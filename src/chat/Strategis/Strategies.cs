/*
 * Base for named chat strategies. Each one runs with properties and reports its name.
 */
namespace chat.Strategis
{
    public abstract class Strategies
    {


        public abstract void Execute(StrategyPropierties properties);

        public abstract string getStrategyName();
    }
}
