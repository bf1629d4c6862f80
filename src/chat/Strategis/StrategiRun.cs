/*
 * Holds the current strategy and runs it. ChangeStrategy rejects null and must be called first,
 * because running with no strategy set throws NullReferenceException. Null properties raise
 * ArgumentException.
 */
using System;

namespace chat.Strategis
{
    public class StrategiRun
    {
        private Strategies _strategy;

        public void ChangeStrategy(Strategies strategy)
        {
            if (strategy == null)
            {
                throw new ArgumentNullException("strategy");
            }

            this._strategy = strategy;
        }

        public void ExecuteStrategy(StrategyPropierties properties)
        {
            if (properties == null)
            {
                throw new ArgumentException("properties");
            }

            _strategy.Execute(properties);
        }
    }
}
