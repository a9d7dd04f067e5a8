using Duende.Storage.Internal;

namespace Duende.IdentityServer.Stores.Storage;

/// <summary>
/// Default implementation of IStorageFactory that wraps an IPooledStore and provides
/// storage instances based on the current pool context.
/// </summary>
internal sealed class DefaultStorageFactory : IStorageFactory
{
    private IPooledStore _pooledStore;
    private IPoolContextAccessor _poolContextAccessor;

    public DefaultStorageFactory(IPooledStore pooledStore, IPoolContextAccessor poolContextAccessor)
    {
        _pooledStore = pooledStore;
        _poolContextAccessor = poolContextAccessor;
    }

    /// <summary>
    /// With no pool set in the current async context, the default pool is used. The pool is opened
    /// synchronously and returned as a completed task.
    /// </summary>
    public Task<IStorage> GetStorage(CancellationToken cancellationToken) =>
        Task.FromResult(_pooledStore.OpenPool(_poolContextAccessor.CurrentPoolId ?? PoolId.Default));
}
