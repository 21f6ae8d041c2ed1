// Stands in for ABP's distributed event bus and a message broker: logs each event and hands it to the
// IDistributedEventHandler<T> services.
using System;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.EventBus.Distributed;

public interface IDistributedEventHandler<in TEvent>
{
    Task HandleEventAsync(TEvent eventData);
}

public interface IDistributedEventBus
{
    Task PublishAsync<TEvent>(TEvent eventData) where TEvent : class;
}

public class LocalDistributedEventBus(IServiceProvider serviceProvider, ILogger<LocalDistributedEventBus> logger)
    : IDistributedEventBus, ITransientDependency
{
    public async Task PublishAsync<TEvent>(TEvent eventData) where TEvent : class
    {
        logger.LogInformation("Published {EventType} {EventJson}", typeof(TEvent).Name, JsonSerializer.Serialize(eventData));
        foreach (var handler in serviceProvider.GetServices<IDistributedEventHandler<TEvent>>())
        {
            await handler.HandleEventAsync(eventData);
        }
    }
}
