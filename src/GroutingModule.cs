/*
 * Configures the grouting module. It registers GroutingDbContext on SQLite with the Default
 * connection string and sets the Mapster rule for record input. It also creates the database when
 * the application starts.
 */
using System.Threading.Tasks;
using Mapster;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.Modularity;
using Zalvotia.Ics.Grouting.EntityFrameworkCore;
using Zalvotia.Ics.Grouting.Records;
using Zalvotia.Ics.Grouting.Records.Dtos;

namespace Zalvotia.Ics.Grouting;

[DependsOn(typeof(GroutingApplicationContractsModule))]
public class GroutingModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddDbContext<GroutingDbContext>((serviceProvider, options) =>
            options.UseSqlite(serviceProvider.GetRequiredService<IConfiguration>().GetConnectionString("Default")));
        // Details and ClientId are left out of record mapping because GroutingRecordManager builds
        // the holes and resolves the client itself.
        TypeAdapterConfig<CreateUpdateGroutingRecordDto, GroutingRecord>.NewConfig()
            .Ignore(record => record.Details, record => record.ClientId);
    }

    public override async Task OnApplicationInitializationAsync(ApplicationInitializationContext context)
    {
        using var scope = context.ServiceProvider.CreateScope();
        // EnsureCreated builds the schema only when the database does not exist yet; an existing
        // database is left unchanged.
        await scope.ServiceProvider.GetRequiredService<GroutingDbContext>().Database.EnsureCreatedAsync();
    }
}
