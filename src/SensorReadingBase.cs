/*
 * Base reading record that holds the EPC, time, antenna, power, frequency and RSSI shared by every
 * sensor reading.
 */
using System;
namespace RFID.SensorTag
{

#region Public Classes
    public class SensorReadingBase
    {
        public const Int32 INVALID_TEMP = -9999;

        public string EPC;
		public DateTime DateTimestamp;
		public int AntennaId;
		public float PowerLevel;
		public int Frequency;
		public float RSSI;

		public SensorReadingBase(string EPCArg = "",
			DateTime? dateTimeStampArg = null,
			int antennaIdArg = 0,
			float powerLevelArg = 0,
			int frequencyArg = 0,
			float rssiArg = 0)
		{
			EPC = EPCArg;
			// A missing timestamp becomes the local time at construction.
			if (dateTimeStampArg == null)
				DateTimestamp = DateTime.Now;
			else
				DateTimestamp = dateTimeStampArg.Value;
			AntennaId = antennaIdArg;
			PowerLevel = powerLevelArg;
			Frequency = frequencyArg;
			RSSI = rssiArg;
		}
    }
#endregion
}
