/*
 * Alarm state of a hole or a record, judged against client limits.
 */
namespace Zalvotia.Ics.Grouting.Enums;

public enum GroutingAlarmState
{
    Normal = 0,
    Alarm = 1
}
