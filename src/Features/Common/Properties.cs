using FacturacionApi.Features.Common;

namespace FacturacionApi.Features.Common
{
    /// <summary>
    /// The fields are static and not readonly, so an assignment changes them for the whole process.
    /// </summary>
    public static class Properties
    {
        /// <summary>
        /// Each prefix plus a number from its named range gives 8 characters. For example, 42 has
        /// two digits and takes "000000", giving "00000042", and 1234 takes "0000", giving
        /// "00001234".
        /// </summary>
        public static string CorrelativeMessageGreatherZeroLessTen = "0000000";
        public static string CorrelativeMessageGreatherTenLessOneHundred = "000000";
        public static string CorrelativeMessageGreatherOneHundredLessOneThousand = "00000";
        public static string CorrelativeMessageGreatherOneThousandLessTenThousand = "0000";
        public static string CorrelativeMessageGreatherTenThousandLessOneHundredThousand = "000";
        public static string CorrelativeMessageGreatherOneHundredThousandLessOneMillon = "00";
        public static string CorrelativeMessageGreatherOneMillonLessTenMillon = "0";

        /// <summary>
        /// Localization of the company
        /// </summary>
        public static int DefaultLocalization = 0;

        /// <summary>
        /// representa el nombre por defecto del consumidor final
        /// </summary>
        public static string DefaultCostumerName = "Consumidor Final";

        /// <summary>
        /// representa la direccon por defecto del consumidor final
        /// </summary>
        public static string DefaultCostumerAddress = "";

        /// <summary>
        /// representa el id por defecto del consumidor final
        /// </summary>
        public static int DefaultCostumerId = 1;

        /// <summary>
        /// representa al tamaño por defecto del correlativo
        /// </summary>
        public static int DeaultCorrelativeLength = 3;

        /// <summary>
        /// represent el mensaje por defecto desde el backend de exito en la respuesta de la peticion.
        /// </summary>
        public static string SuccessResponse = "1";

        /// <summary>
        /// represent el mensaje por defecto desde el backend de error en la respuesta de la peticion.
        /// </summary>
        public static string FailureResponse = "0";

        public static string DefaultFilter = "ALL";
    }
}
