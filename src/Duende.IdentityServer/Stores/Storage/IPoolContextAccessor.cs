using Duende.Storage.Internal;

namespace Duende.IdentityServer.Stores.Storage;

/// <summary>
/// Provides access to the current pool context.
/// Set <see cref="CurrentPoolId"/> to switch which pool is active within the current async context.
/// </summary>
internal interface IPoolContextAccessor
{
    /// <summary>Gets or sets the pool ID for the current async context.</summary>
    PoolId? CurrentPoolId { get; set; }
}
