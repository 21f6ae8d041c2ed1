/*
 * Defines the EF Core model for clients, records and holes and keeps the data per tenant. Query
 * filters limit reads to the current tenant, and SaveChangesAsync stamps that tenant on every
 * inserted multi-tenant row.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.MultiTenancy;
using Zalvotia.Ics.Grouting.Clients;
using Zalvotia.Ics.Grouting.Records;

namespace Zalvotia.Ics.Grouting.EntityFrameworkCore;

public class GroutingDbContext(DbContextOptions<GroutingDbContext> options, ICurrentTenant currentTenant)
    : DbContext(options)
{
    public DbSet<GroutingClient> Clients => Set<GroutingClient>();

    public DbSet<GroutingRecord> Records => Set<GroutingRecord>();

    public DbSet<GroutingDetail> Details => Set<GroutingDetail>();

    /// <summary>
    /// Read from ICurrentTenant each time a filtered query runs, so queries follow the tenant set
    /// for the request.
    /// </summary>
    private Guid? CurrentTenantId => currentTenant.Id;

    protected override void OnModelCreating(ModelBuilder builder)
    {
        builder.Entity<GroutingClient>().HasQueryFilter(c => c.TenantId == CurrentTenantId && !c.IsDeleted);
        // ClientName has no column; callers fill it from the client after loading.
        builder.Entity<GroutingRecord>().HasQueryFilter(r => r.TenantId == CurrentTenantId).Ignore(r => r.ClientName);
        builder.Entity<GroutingRecord>().HasMany(r => r.Details).WithOne().HasForeignKey(d => d.RecordId);
        builder.Entity<GroutingDetail>().HasQueryFilter(d => d.TenantId == CurrentTenantId);
    }

    public override Task<int> SaveChangesAsync(CancellationToken cancellationToken = default)
    {
        // Only added entries are stamped, so an update never moves a row to another tenant.
        foreach (var entry in ChangeTracker.Entries<IMultiTenant>().Where(e => e.State == EntityState.Added))
        {
            entry.Property(nameof(IMultiTenant.TenantId)).CurrentValue = CurrentTenantId;
        }
        return base.SaveChangesAsync(cancellationToken);
    }
}
