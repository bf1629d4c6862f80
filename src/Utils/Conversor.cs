/*
 * Turns a decimal amount into Spanish words for the integer part, followed by the cents as a
 * two-digit fraction over 100. Convertir splits the number recursively into millions, thousands,
 * hundreds and tens, and looks each piece up in three word tables.
 */
namespace FacturacionApi.Utils
{
    /// <summary>
    /// Writes an amount in Spanish words, as invoices print it: "CIENTO QUINCE CON 50/100".
    /// </summary>
    public static class Conversor
    {
        /// <summary>
        /// Indexed 0 to 29, because every number below thirty is a single word.
        /// </summary>
        private static readonly string[] Unidades = { "", "UN", "DOS", "TRES", "CUATRO", "CINCO", "SEIS", "SIETE", "OCHO", "NUEVE",
            "DIEZ", "ONCE", "DOCE", "TRECE", "CATORCE", "QUINCE", "DIECISEIS", "DIECISIETE", "DIECIOCHO", "DIECINUEVE",
            "VEINTE", "VEINTIUN", "VEINTIDOS", "VEINTITRES", "VEINTICUATRO", "VEINTICINCO", "VEINTISEIS", "VEINTISIETE", "VEINTIOCHO", "VEINTINUEVE" };

        private static readonly string[] Decenas = { "", "", "", "TREINTA", "CUARENTA", "CINCUENTA", "SESENTA", "SETENTA", "OCHENTA", "NOVENTA" };

        private static readonly string[] Centenas = { "", "CIENTO", "DOSCIENTOS", "TRESCIENTOS", "CUATROCIENTOS", "QUINIENTOS",
            "SEISCIENTOS", "SETECIENTOS", "OCHOCIENTOS", "NOVECIENTOS" };

        public static string NumeroALetras(decimal value)
        {
            // The sign is dropped and the value is rounded to cents with banker's rounding, the
            // decimal default, so 2.345 becomes 2.34.
            value = Math.Round(Math.Abs(value), 2);
            long entero = (long)Math.Truncate(value);
            int centavos = (int)((value - entero) * 100);
            string letras = entero == 0 ? "CERO" : Convertir(entero);
            return $"{letras} CON {centavos:00}/100";
        }

        private static string Convertir(long n)
        {
            // Example: for 1250000.07, this branch gives UN MILLON, then Convertir(250000) gives
            // DOSCIENTOS CINCUENTA MIL. The result is UN MILLON DOSCIENTOS CINCUENTA MIL CON
            // 07/100.
            if (n >= 1000000)
            {
                long millones = n / 1000000;
                string texto = millones == 1 ? "UN MILLON" : Convertir(millones) + " MILLONES";
                return n % 1000000 == 0 ? texto : texto + " " + Convertir(n % 1000000);
            }
            if (n >= 1000)
            {
                long miles = n / 1000;
                string texto = miles == 1 ? "MIL" : Convertir(miles) + " MIL";
                return n % 1000 == 0 ? texto : texto + " " + Convertir(n % 1000);
            }
            if (n >= 100)
            {
                // Exactly 100 is CIEN, while 101 to 199 start with CIENTO, so 100000 reads CIEN
                // MIL.
                if (n == 100)
                    return "CIEN";
                return n % 100 == 0 ? Centenas[n / 100] : Centenas[n / 100] + " " + Convertir(n % 100);
            }
            // From 30 on, tens and units are joined with Y, as in 45: CUARENTA Y CINCO.
            if (n >= 30)
                return n % 10 == 0 ? Decenas[n / 10] : Decenas[n / 10] + " Y " + Unidades[n % 10];
            return Unidades[n];
        }
    }
}
