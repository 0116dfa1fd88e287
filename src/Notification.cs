/*
 * Bundles a level, a number and a message into one notification. All three are set only by the
 * constructor, so a notification cannot change after it is created.
 */
using System;

namespace RFID.SensorTag
{
    public class Notification
    {
        public Notification(NotificationLevelEnum notificationLevelArg,
                                    NotificationNumberEnum notificationNumberArg,
                                    String messageArg)
        {
            NotificationLevel = notificationLevelArg;
            NotificationNumber = notificationNumberArg;
            Message = messageArg;
        }
        public NotificationLevelEnum NotificationLevel { get; private set; }
        public NotificationNumberEnum NotificationNumber { get; private set; }
        public String Message { get; private set; }
    }
}
