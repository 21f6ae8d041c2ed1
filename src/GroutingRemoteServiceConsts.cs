namespace Zalvotia.Ics.Grouting;

/// <summary>
/// Names used to route the remote service and its client proxies; renaming either changes the
/// routes.
/// </summary>
public class GroutingRemoteServiceConsts
{
    /// <summary>
    /// The default value is: Grouting
    /// </summary>
    public const string RemoteServiceName = "Grouting";

    /// <summary>
    /// Lower-case module name, kept apart from the remote service name.
    /// </summary>
    public const string ModuleName = "grouting";
}
