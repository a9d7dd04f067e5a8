// Stands in for Duende.Storage, which no registry serves: only the members that this project calls.
using System.Collections.Concurrent;

namespace Duende.Storage.Internal
{
    internal readonly record struct PoolId(string Value)
    {
        public static readonly PoolId Default = new("default");
    }

    internal interface IStorage;

    internal interface IStorageFactory
    {
        Task<IStorage> GetStorage(CancellationToken cancellationToken);
    }

    internal interface IPooledStore
    {
        IStorage OpenPool(PoolId poolId);
    }

    internal sealed class InMemoryPooledStore : IPooledStore
    {
        private readonly ConcurrentDictionary<PoolId, IStorage> _pools = new();

        public IStorage OpenPool(PoolId poolId) => _pools.GetOrAdd(poolId, id => new PoolStorage(id));

        private sealed record PoolStorage(PoolId PoolId) : IStorage;
    }
}

namespace Duende.Storage.Internal.Outbox
{
    internal sealed record PersistedOutboxEvent(PoolId PoolId);

    internal enum HandleOutcomeResult { Handled }

    internal interface IOutboxSubscriberHandler
    {
        Task<HandleOutcomeResult> HandleAsync(PersistedOutboxEvent item, CancellationToken ct);
    }

    internal interface IOutboxSubscriber
    {
        SubscriberName SubscriberName { get; }
        bool IsEnabled { get; }
    }

    internal readonly record struct SubscriberName(string Value)
    {
        public static SubscriberName Create(string value) => new(value);
    }

    internal readonly record struct OutboxEventName(string Value);
}

namespace Duende.Storage.EntityAttributeValue
{
    internal sealed record SchemaConfiguration(string SchemaId);
}
