/*
 * Weather sample record. TemperatureF truncates: 25°C divided by 0.5556 gives 44, plus 32 is 76.
 */
namespace chat
{
    public class WeatherForecast
    {
        public DateTime Date { get; set; }

        public int TemperatureC { get; set; }

        public int TemperatureF => 32 + (int)(TemperatureC / 0.5556);

        public string Summary { get; set; }
    }
}
