/*
 * xUnit tests fix how a tag reading turns raw words into values. The helper builds a
 * temperature-and-humidity reading whose temperature is ExpectedTemperature, and the humidity
 * tests then change only the three half-float calibration words and the raw sensor word. Each test
 * builds its own reading, so no state is shared between tests. Humidity is computed from the
 * temperature, so temperature is set first, and a true return from SetSensorData means the value
 * was left to the caller.
 */
using System;
using Xunit;

namespace RFID.SensorTag.Tests
{
    public class AsygnTagReadingTests
    {
        // Offset calibration 80 and raw temperature 100 give 30 + 0.3378 * 90.
        private const double ExpectedTemperature = 60.402;

        /// <summary>
        /// Calibration and temperature go in before any SetSensorData call because the humidity
        /// result reads both; the fourth calibration word is zero in every case.
        /// </summary>
        private static AsygnTagReading HumidityReading(ushort a3Arg, ushort a2Arg, ushort a1Arg)
        {
            AsygnTagReading reading = new AsygnTagReading(sensorTypeArg: AsygnTagReading.AsygnTagType.AsygnTempAndHumidity);
            reading.misTemp8Offset_Calib = 80;
            reading.CalibrationData = new ushort[4] { a3Arg, a2Arg, a1Arg, 0 };
            reading.SetTemperatureData(100);
            return reading;
        }

        [Fact]
        public void ReaderDataOfASightingIsKept()
        {
            DateTime before = DateTime.Now;
            // A null timestamp is expected to become the current time, which the InRange check
            // brackets between before and after.
            AsygnTagReading reading = new AsygnTagReading("E200341201", null, 2, 27.5f, 902750, -61.5f,
                AsygnTagReading.AsygnTagType.AsygnTempAndLight);
            DateTime after = DateTime.Now;

            Assert.Equal("E200341201", reading.EPC);
            Assert.Equal(2, reading.AntennaId);
            Assert.Equal(27.5f, reading.PowerLevel);
            Assert.Equal(902750, reading.Frequency);
            Assert.Equal(-61.5f, reading.RSSI);
            Assert.Equal(AsygnTagReading.AsygnTagType.AsygnTempAndLight, reading.SensorType);
            Assert.InRange(reading.DateTimestamp, before, after);
            // Before any Set call both derived values are NaN, not zero.
            Assert.True(double.IsNaN(reading.Temperature));
            Assert.True(double.IsNaN(reading.SensorValue));
        }

        [Fact]
        public void TemperatureUsesTheOffsetCalibration()
        {
            AsygnTagReading reading = new AsygnTagReading();
            reading.misTemp8Offset_Calib = 80;
            reading.SetTemperatureData(100);
            Assert.Equal(ExpectedTemperature, reading.Temperature, 9);

            // Raw 0 is expected to leave Temperature at the same value that raw 100 gave.
            reading.SetTemperatureData(0);
            Assert.Equal(ExpectedTemperature, reading.Temperature, 9);

            // An offset calibration of zero makes the temperature NaN.
            reading.misTemp8Offset_Calib = 0;
            reading.SetTemperatureData(100);
            Assert.True(double.IsNaN(reading.Temperature));
        }

        [Fact]
        public void SensorDataIsTakenByTagType()
        {
            AsygnTagReading light = new AsygnTagReading(sensorTypeArg: AsygnTagReading.AsygnTagType.AsygnTempAndLight);
            // For a light tag the raw word becomes SensorValue as it is and false is returned; a
            // reading of unknown type returns true, and a raw 0 gives NaN.
            Assert.False(light.SetSensorData(1234));
            Assert.Equal(1234, light.SensorValue);

            AsygnTagReading unknown = new AsygnTagReading();
            Assert.True(unknown.SetSensorData(1234));

            Assert.False(light.SetSensorData(0));
            Assert.True(double.IsNaN(light.SensorValue));
        }

        [Fact]
        public void RelativeHumidityIsScaledFromCalibrationAndTemperature()
        {
            // A3 = 100.0, A2 = 5.0, A1 = 1.0 as half floats.
            AsygnTagReading reading = HumidityReading(0x5640, 0x4500, 0x3C00);
            // This is (raw - A3 - A1 * T) / A2 with A1 = 1: (500 - 100 - 60.402) / 5 = 67.9196.
            Assert.False(reading.SetSensorData(500));
            Assert.Equal((500 - 100 - ExpectedTemperature) / 5, reading.SensorValue, 9);
        }

        [Fact]
        public void RelativeHumidityIsLeftToTheCallerWithoutCalibrationOrTemperature()
        {
            // All-zero calibration words, or a NaN temperature, make SetSensorData return true and
            // leave a value set beforehand, here 42, untouched.
            AsygnTagReading noCalibration = HumidityReading(0, 0, 0);
            noCalibration.SensorValue = 42;
            Assert.True(noCalibration.SetSensorData(500));
            Assert.Equal(42, noCalibration.SensorValue);

            AsygnTagReading noTemperature = HumidityReading(0x5640, 0x4500, 0x3C00);
            noTemperature.misTemp8Offset_Calib = 0;
            noTemperature.SetTemperatureData(100);
            noTemperature.SensorValue = 42;
            Assert.True(noTemperature.SetSensorData(500));
            Assert.Equal(42, noTemperature.SensorValue);
        }

        [Fact]
        public void HalfFloatCalibrationWordsDecodeByBranch()
        {
            // A3 = 0 and A2 = 1.0, so the value is raw - A1 * T and shows how the A1 word decodes.
            AsygnTagReading normal = HumidityReading(0, 0x3C00, 0xC000);
            normal.SetSensorData(500);
            // 0xC000 decodes as -2.0, so 500 - (-2.0) * 60.402 = 620.804.
            Assert.Equal(500 + 2.0 * ExpectedTemperature, normal.SensorValue, 6);

            // 0x8200 has a zero exponent field and so decodes as a subnormal: sign set, mantissa
            // 512/1024 times 2^-14, giving -2^-15.
            AsygnTagReading subnormal = HumidityReading(0, 0x3C00, 0x8200);
            subnormal.SetSensorData(500);
            Assert.Equal(500 + Math.Pow(2.0, -15.0) * ExpectedTemperature, subnormal.SensorValue, 6);

            // A calibration word whose exponent field is all ones is expected to give a NaN sensor
            // value.
            AsygnTagReading allOnes = HumidityReading(0, 0x3C00, 0x7C00);
            allOnes.SetSensorData(500);
            Assert.True(double.IsNaN(allOnes.SensorValue));
        }

        [Fact]
        public void ResetClearsTheReading()
        {
            AsygnTagReading reading = HumidityReading(0x5640, 0x4500, 0x3C00);
            reading.SetSensorData(500);
            // Reset zeroes both raw words and sets both derived values back to NaN.
            reading.ResetTagReading();

            Assert.Equal(0, reading.muiRawTempFieldData);
            Assert.Equal(0, reading.muiRawSensorData);
            Assert.True(double.IsNaN(reading.Temperature));
            Assert.True(double.IsNaN(reading.SensorValue));
        }
    }

    public class NotificationTests
    {
        [Fact]
        public void NotificationKeepsWhatItIsGiven()
        {
            // Notification only stores the level, number and message it is given.
            Notification notification = new Notification(NotificationLevelEnum.Warning, NotificationNumberEnum.Unknown, "antenna 2 silent");

            Assert.Equal(NotificationLevelEnum.Warning, notification.NotificationLevel);
            Assert.Equal(NotificationNumberEnum.Unknown, notification.NotificationNumber);
            Assert.Equal("antenna 2 silent", notification.Message);
        }
    }
}
