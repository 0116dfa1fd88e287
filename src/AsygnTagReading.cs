/*
 * Holds one reading from a sensor tag and turns its raw 16-bit temperature and sensor words into
 * values. Callers fill CalibrationData and misTemp8Offset_Calib, call SetTemperatureData, and then
 * call SetSensorData. That order matters for humidity tags, whose scaling uses Temperature and
 * gives up while it is NaN. ResetTagReading clears the raw words and the values so the object can
 * be reused, but it keeps the calibration and the sensor type.
 */
using System;

namespace RFID.SensorTag
{
#region Public Classes

    public class AsygnTagReading : SensorReadingBase 
    {
		public enum AsygnTagType {
			AsygnTypeUnknown = 0, 
			AsygnTypeProtoReadConfig = 1, 
			AsygnTempOnly = 2,
			AsygnTempAndLight = 3,
			AsygnTempAndStrain = 4,
			AsygnTempAndHumidity = 5, 
			AsygnTempAndResistiveSensor = 6, 
			AsygnTempAndCapacitiveSensor = 7,
			AsygnTypeInvalid = 8
		};
		/// <summary>
		/// Intercept and slope applied to the raw temperature after the offset is taken off it.
		/// </summary>
		private static readonly double[] dCoefNew = new double[2] { 30.000, 0.3378 };

		private static readonly double[] dCoef = new double[2] {393.06, -0.6578462  };
        public double Temperature;
		public UInt16 muiRawTempFieldData;
        public ushort[] CalibrationData = new ushort[4];
		public short misTemp8Offset_Calib;
		public AsygnTagType SensorType;
        public double SensorValue;
		public UInt16 muiRawSensorData;
		public AsygnTagReading(
			string EPCArg = "", 
			DateTime? dateTimeStampArg = null, 
			int antennaIdArg = 0, 
			float powerLevelArg = 0, 
			int frequencyArg = 0, 
			float rssiArg = 0,
			AsygnTagReading.AsygnTagType sensorTypeArg = AsygnTagReading.AsygnTagType.AsygnTypeUnknown)
			: base(
				EPCArg, 
				dateTimeStampArg, 
				antennaIdArg, 
				powerLevelArg, 
				frequencyArg, 
				rssiArg)
        {

			SensorType = sensorTypeArg;
            Temperature = double.NaN;
            SensorValue = double.NaN;
            Array.Clear(CalibrationData, 0, CalibrationData.Length);
			misTemp8Offset_Calib = 0; // Not applicable for Calibration data blocks
        }
        public void ResetTagReading()
        {
            this.muiRawTempFieldData = 0;
            this.Temperature = double.NaN;

            this.muiRawSensorData = 0;
            this.SensorValue = double.NaN;

        }
        public void SetTemperatureData(UInt16 _uiRawTempValue)
        {
            // A zero raw value keeps the earlier raw temperature, so the calculation below runs on
            // the last nonzero word.
            if (_uiRawTempValue > 0)
            {
                this.muiRawTempFieldData = _uiRawTempValue;
            }
			// Without a positive offset the temperature is NaN. For example, an offset of 80 gives
			// 10, and a raw value of 100 gives 90, so the temperature is 30 + 0.3378*90 = 60.402.
			if (misTemp8Offset_Calib > 0) {
				double TempOffset = misTemp8Offset_Calib / 8.0;
				double SensorTemp = muiRawTempFieldData - TempOffset;
				Temperature = dCoefNew[0] + dCoefNew[1] * SensorTemp;
			}
			
			else
			{
				this.Temperature = double.NaN;
			}
		}

		/// <summary>
		/// Returns true for Unknown and ProtoReadConfig types, and when humidity scaling could not
		/// run; in those cases SensorValue is left unchanged. Other types store the raw value. A
		/// zero input sets NaN and returns false.
		/// </summary>
		public bool SetSensorData(UInt16 _uiRawSensorValue)
        {
            bool scaleSensorData = false;

			muiRawSensorData = _uiRawSensorValue;
			if (muiRawSensorData > 0) {
				switch (SensorType) {
					case AsygnTagType.AsygnTypeUnknown:
					case AsygnTagType.AsygnTypeProtoReadConfig:
						scaleSensorData = true;
						break;

					case AsygnTagType.AsygnTempAndHumidity:
						scaleSensorData = !ScaleRelativeHumidityValue(_uiRawSensorValue);
						break;

				default:
					SensorValue = _uiRawSensorValue;
					scaleSensorData = false;
					break;
				}
			} else {
				this.SensorValue = double.NaN;
			}
			return scaleSensorData;
        }

        private bool ScaleRelativeHumidityValue(UInt16 _uiRawSensorValue)
        {
            int i;

            // Only the first three calibration words are checked; if all three are zero the tag
            // counts as uncalibrated.
            for (i = 0; i < 3; i++)
            {
                if (this.CalibrationData[i] != 0)
                {
                    break;
                }
            }

            if (i == 3)
                return false;

            if (double.IsNaN(Temperature))
                return false;

            float A3 = u16tof16(this.CalibrationData[0]);
            float A2 = u16tof16(this.CalibrationData[1]);
            float A1 = u16tof16(this.CalibrationData[2]);

            // The relative humidity is (raw - A3 - A1*T)/A2. An A2 that decodes to zero gives an
            // infinite or NaN result.
            this.SensorValue = (_uiRawSensorValue - A3 - A1 * this.Temperature) / A2;
            return true;
        }

        /// <summary>
        /// Converts a UInt16 value into a float according the scheme used by the Higgs-3.
        /// This is an IEEE floating point with:
		/// 1 sign bit
		/// 5 bit exponent with an offset of 15
		/// 10 bit fixed fraction with implied leading 1
		///            wrt to math,if exponent is 0 then value reduces to 2^-14 * 0.fraction and has no implied leading 1
        /// http://en.wikipedia.org/wiki/Binary_numeral_system
        /// </summary>
        private float u16tof16(UInt16 toConvert)
        {
            // For example, 0x3C00 splits into s=0, e=15 and f=0, which decodes to 2^0 * 1.0 = 1.0.
            int s = toConvert >> 15;        //sign
            int e = (toConvert >> 10) & 0x1F;   //exponent
            int f = toConvert & 0x3FF;      // fractional part of mantissa
            double dMantissa = 0.0;

            //value = (-1.0)^sign*2.0^(exponent-15)*1.fractional_part  (1.frac is binary - 1.111b = 1+0.5+0.25+.125
            if (e == 0)
            {
                // Subnormal case: the value is (-1)^sign * f/1024 * 2^-14.
                dMantissa = Math.Pow(-1.0, s) * Math.Pow(2.0, -14.0) * f/1024.0;
            }
            else if (e == 0x1F) //NaN if all 1's
            {
                // An all-ones exponent gives NaN whatever the fraction is, so infinities also come
                // out as NaN.
                dMantissa = (Math.Pow(-1.0, s) * double.NaN);
            }
            else
            {
                dMantissa = (Math.Pow(-1.0, s) * Math.Pow(2.0, (e - 15)) * (1.0 + (f / 1024.0)));
            }

            return (float)dMantissa;
        }
    }
#endregion
}
