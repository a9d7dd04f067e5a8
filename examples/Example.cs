/*
 * Runs each command-line argument as a pool id through a pool-aware outbox handler whose inner
 * handler prints the storage it gets from the factory, then prints the storage the same factory
 * returns outside any event. The store, accessor and factory are shared by both paths. It then
 * registers both session markers, prints whether the session expiration subscriber is enabled, and
 * lists the built-in schemas.
 */
#:project ../src/Duende.IdentityServer/Duende.IdentityServer.csproj
using System.ComponentModel.Design;
using Duende.IdentityServer.Hosting.OutboxProcessor;
using Duende.IdentityServer.Stores;
using Duende.IdentityServer.Stores.Storage;
using Duende.IdentityServer.Stores.Storage.IdentityProviders;
using Duende.Storage.Internal;
using Duende.Storage.Internal.Outbox;

var store = new InMemoryPooledStore();
var accessor = new PoolContextAccessor();
var factory = new DefaultStorageFactory(store, accessor);
var handler = new PoolAwareOutboxHandler(new PrintStorageHandler(factory), accessor);
// Each argument becomes one event; with no arguments the loop does nothing and only the later
// lines print.
foreach (var pool in args)
    await handler.HandleAsync(new PersistedOutboxEvent(new PoolId(pool)), default);
Console.WriteLine($"outside any event: {await factory.GetStorage(default)}");

var services = new ServiceContainer();
services.AddService(typeof(IStorageBackedSessionsMarker), new StorageBackedSessionsMarker());
services.AddService(typeof(IServerSideSessionsMarker), new ServerSideSessionsMarker());
var subscriber = new SessionExpirationSubscriber(services);
Console.WriteLine($"{subscriber.SubscriberName.Value} subscriber enabled: {subscriber.IsEnabled}");
Console.WriteLine($"built-in schemas: {string.Join(", ", BuiltInSchemas.All)}");

internal sealed class PrintStorageHandler : IOutboxSubscriberHandler
{
    private readonly IStorageFactory _storageFactory;

    public PrintStorageHandler(IStorageFactory storageFactory)
    {
        _storageFactory = storageFactory;
    }

    public async Task<HandleOutcomeResult> HandleAsync(PersistedOutboxEvent item, CancellationToken ct)
    {
        Console.WriteLine($"event for {item.PoolId.Value}: {await _storageFactory.GetStorage(ct)}");
        return HandleOutcomeResult.Handled;
    }
}
