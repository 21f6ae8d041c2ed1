// Stands in for ABP's Volo.Abp.Localization.LocalizableString.
namespace Volo.Abp.Localization;

public class LocalizableString
{
    public static LocalizableString Create<TResource>(string name)
    {
        return new LocalizableString();
    }
}
