/*
 * Empty class; it declares no members, fields or methods.
 */
namespace Zalvotia.Ics.Grouting.Localization;

public class GroutingResource
{
}
