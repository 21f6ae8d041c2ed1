// Stands in for ABP's distributed event bus and its message broker: an event is logged with its type
// and JSON and handed to the IDistributedEventHandler<T> services of the container.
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

public class LocalDistributedEventBus : IDistributedEventBus, ITransientDependency
{
    private readonly IServiceProvider _serviceProvider;
    private readonly ILogger<LocalDistributedEventBus> _logger;

    public LocalDistributedEventBus(IServiceProvider serviceProvider, ILogger<LocalDistributedEventBus> logger)
    {
        _serviceProvider = serviceProvider;
        _logger = logger;
    }

    public async Task PublishAsync<TEvent>(TEvent eventData) where TEvent : class
    {
        _logger.LogInformation("Published {EventType} {EventJson}", typeof(TEvent).Name, JsonSerializer.Serialize(eventData));
        foreach (var handler in _serviceProvider.GetServices<IDistributedEventHandler<TEvent>>())
        {
            await handler.HandleEventAsync(eventData);
        }
    }
}
