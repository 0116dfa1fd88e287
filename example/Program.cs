using System;

namespace RFID.SensorTag.Example
{
    /// <summary>
    /// Uses the library as the host program does for one sighting of a temperature and humidity tag.
    /// </summary>
    public class Program
    {
        public static void Main()
        {
            AsygnTagReading reading = new AsygnTagReading("E2003412B802011712345678", DateTime.Now, 1, 30.0f, 915250, -52.5f,
                AsygnTagReading.AsygnTagType.AsygnTempAndHumidity);
            reading.misTemp8Offset_Calib = 80;
            // Half-float calibration words A3 = 100.0, A2 = 5.0, A1 = 1.0.
            reading.CalibrationData = new ushort[4] { 0x5640, 0x4500, 0x3C00, 0 };

            reading.SetTemperatureData(100);
            reading.SetSensorData(500);
            Console.WriteLine("Temperature: " + reading.Temperature);
            Console.WriteLine("Relative humidity: " + reading.SensorValue);

            Notification notification = new Notification(NotificationLevelEnum.Info, NotificationNumberEnum.Unknown,
                "Tag " + reading.EPC + " read on antenna " + reading.AntennaId);
            Console.WriteLine(notification.NotificationLevel + " " + notification.NotificationNumber + ": " + notification.Message);
        }
    }
}
