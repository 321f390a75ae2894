/*
 * Builds a one-line car description from a ClientDriverInfo's model, colour and number, skipping
 * null or empty parts. A null driverInfo throws on the first property read.
 */
using System.Linq;
using System.Text;
using MobileApp.Client.Model;

namespace MobileApp.Client.Core.Extensions
{
    public static class ClientDriverInfoExtension
    {
        public static string GetCarInfo(this ClientDriverInfo driverInfo)
        {
            var carStingBuilder = new System.Text.StringBuilder();
            // prevFilled records whether anything has been written yet, and chooses between a ", "
            // separator and a single space.
            var prevFilled = false;
            if (!string.IsNullOrEmpty(driverInfo.CarModel))
            {
                prevFilled = true;
                carStingBuilder.Append(driverInfo.CarModel);
            }
            // Model "Sedan", colour "White" and number "A123" give "Sedan, White, A123". With the
            // model empty the colour gains a leading space, giving " White, A123". If all three
            // parts are empty the result is an empty string.
            if (!string.IsNullOrEmpty(driverInfo.CarColor))
            {
                carStingBuilder.Append(prevFilled
                    ? $", {driverInfo.CarColor}"
                    : $" {driverInfo.CarColor}");
                prevFilled = true;
            }
            if (!string.IsNullOrEmpty(driverInfo.CarNumber))
            {
                carStingBuilder.Append(prevFilled
                    ? $", {driverInfo.CarNumber}"
                    : $" {driverInfo.CarNumber}");
                prevFilled = true;
            }

            return carStingBuilder.ToString();
        }
    }
}
