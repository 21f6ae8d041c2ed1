/*
 * Starts the web host. It registers controllers and the ABP module tree and initialises the
 * modules. It then puts one middleware in front of the controllers that picks the tenant from the
 * __tenant header and turns known ABP exceptions into JSON error responses.
 */
using Volo.Abp;
using Volo.Abp.Authorization;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Modularity;
using Volo.Abp.MultiTenancy;
using Zalvotia.Ics.Grouting;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddControllers();
var abpApplication = await builder.Services.AddApplicationAsync<GroutingHostModule>();
var app = builder.Build();
await abpApplication.InitializeAsync(app.Services);

app.Use(async (context, next) =>
{
    try
    {
        // A missing header also gives an empty string here, so such requests leave the current
        // tenant as it is.
        var tenantIdOrName = context.Request.Headers["__tenant"].ToString();
        if (tenantIdOrName != "")
        {
            var tenant = context.RequestServices.GetRequiredService<ConfigurationTenantStore>().Find(tenantIdOrName);
            if (tenant == null)
            {
                // An unknown tenant ends the request with 404 and no body before any controller
                // runs.
                context.Response.StatusCode = 404;
                return;
            }
            context.RequestServices.GetRequiredService<CurrentTenant>().Id = Guid.Parse(tenant["Id"]);
        }
        await next();
    }
    catch (Exception exception) when (exception is AbpAuthorizationException or EntityNotFoundException or IBusinessException)
    {
        // Authorization failures become 403, missing entities 404, and business exceptions such as
        // UserFriendlyException 400; any other exception is not caught here.
        context.Response.StatusCode = exception switch
        {
            AbpAuthorizationException => 403,
            EntityNotFoundException => 404,
            _ => 400
        };
        await context.Response.WriteAsJsonAsync(new { error = new { message = exception.Message } });
    }
});
app.MapControllers();
await app.RunAsync();

[DependsOn(typeof(GroutingModule))]
public class GroutingHostModule : AbpModule
{
}
