/*
 * Severity levels and numeric codes that label notifications; Unknown is zero.
 */
namespace RFID.SensorTag
{
#region Public Enums

	public enum NotificationLevelEnum {
		Info,
		Warning,
		Error
	};

	public enum NotificationNumberEnum {
		Unknown = 0
	};
#endregion
}
