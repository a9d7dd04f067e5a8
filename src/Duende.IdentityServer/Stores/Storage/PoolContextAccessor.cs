using Duende.Storage.Internal;

namespace Duende.IdentityServer.Stores.Storage;

/// <summary>
/// Holds the current pool ID using an AsyncLocal so that the pool context flows
/// with async/await execution. Set this before resolving scoped services to select
/// which persistence pool those services should operate on.
/// </summary>
internal sealed class PoolContextAccessor : IPoolContextAccessor
{
    /// <summary>
    /// A value set inside an async call flows to code it awaits, but is not seen by its caller.
    /// </summary>
    private readonly AsyncLocal<PoolId?> _current = new();
    public PoolId? CurrentPoolId
    {
        get => _current.Value;
        set => _current.Value = value;
    }
}
