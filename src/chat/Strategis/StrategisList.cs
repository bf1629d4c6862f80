/*
 * Registry that builds the available strategies and a runner. The only strategy is
 * GetActualProducts, registered under the name GetProducts. Callers choose a strategy by name with
 * ChangeStrategy and then call RunStrategy, which hands the properties to the chosen strategy.
 */
using chat.Features;
using System;
using System.Collections.Generic;

namespace chat.Strategis
{
    public class StrategisList
    {


        public List<Strategies> _strategisList;


        private IGetProducts _getProducts;


        public StrategiRun _run;

        public StrategisList(IGetProducts getProducts)
        {

            _getProducts = getProducts;

            _strategisList = new List<Strategies>();

            _strategisList.Add(new GetActualProducts(getProducts, "GetProducts"));



            _run = new StrategiRun();
        }


        public void ChangeStrategy(string strategyName)
        {

            // The name match is exact and case-sensitive. An unknown name makes Find return null,
            // and StrategiRun rejects that with ArgumentNullException.
            _run.ChangeStrategy(_strategisList.Find(f => f.getStrategyName().Equals(strategyName)));
        }


        public void RunStrategy(StrategyPropierties properties)
        {


            _run.ExecuteStrategy(properties);
        }

    }
}
