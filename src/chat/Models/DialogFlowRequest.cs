/*
 * Shape of an incoming Dialogflow webhook request. Property names are lowercase to match the JSON
 * field names, so responseId, queryResult, intent and the rest bind directly during
 * deserialization.
 */
namespace chat.Models
{
    public class DialogFlowRequest
    {
        public string responseId { get; set; }
        public queryResult queryResult { get; set; }

    }

    public class queryResult
    {
        public string queryText { get; set; }

        public string action { get; set; }

        public parameters parameters { get; set; }

        public bool allRequiredParamsPresent { get; set; }

        public intent intent { get; set; }

    }

    public class parameters
    {

        /// <summary>
        /// Up to three cantidad/sabor pairs. A pair missing from the JSON keeps the defaults 0 and
        /// null.
        /// </summary>
        public int cantidad1 { get; set; }
        public string sabor1 { get; set; }

        public int cantidad2 { get; set; }
        public string sabor2 { get; set; }

        public int cantidad3 { get; set; }
        public string sabor3 { get; set; }
    }

    public class intent
    {
        public string name { get; set; }
        public string displayName { get; set; }
    }
}
