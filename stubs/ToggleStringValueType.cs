// Stands in for ABP's on/off value type of a feature.
namespace Volo.Abp.Validation.StringValues;

public class ToggleStringValueType
{
}
